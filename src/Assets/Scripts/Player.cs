/*
 * Reads the arrow and WASD keys into a list of held directions, and on the player's turn tries to
 * move one grid cell toward the most recently pressed one. A move is allowed only if the target
 * cell in the floor grid is not 1. It then blocks further input by clearing playerturn and slides
 * the Rigidbody2D there in a coroutine. When the slide ends, the coroutine restores the turn and
 * sets newturn, so the next Update calls GameManager.NewTurn once before another move can start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Player : MonoBehaviour
{
    public bool playerturn;
    Animator animator;
    BoxCollider2D boxCollider;
    Rigidbody2D rb2D;
    public Camera cam;
    public GameManager gameManager;
    public List<string> movement;
    [HideInInspector] public int rows;
    [HideInInspector] public int columns;
    /// <summary>
    /// Grid from NewLevel, indexed [row, column], where a value of 1 blocks movement; row is the
    /// object's y plus one.
    /// </summary>
    public int[,] floor;
    /// <summary>
    /// Set only when a move finishes, so GameManager.NewTurn runs once per completed step and not
    /// at level start.
    /// </summary>
    bool newturn;

    void Start()
    {
        cam = Camera.main;
        movement = new List<string>();
        animator = GetComponent<Animator>();
        boxCollider = GetComponent<BoxCollider2D>();
        rb2D = GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// Hands the player the level grid and gives them the first turn; newturn is left as it was.
    /// </summary>
    public void NewLevel(int[,] map)
    {
        playerturn = true;
        floor = map;
    }

    public void NewTurn()
    {
        gameManager.NewTurn();
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame, even during a move, so releases are not missed and the held list stays
        // current.
        DetectMove();
        if (playerturn)
        {

            if (newturn)
            {
                NewTurn();
            }
            newturn = false;
            AttemptMove();
        }

    }

    /// <summary>
    /// Keeps held directions ordered newest first: a press inserts at the front if absent and a
    /// release removes it. For example, holding Up and then pressing Right gives ["Right", "Up"],
    /// and releasing Right falls back to Up.
    /// </summary>
    void DetectMove()
    {
        if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
        {
            if (!movement.Contains("Up"))
            {
                movement.Insert(0, "Up");
            }
        }

        if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow))
        {
            if (!movement.Contains("Left"))
            {
                movement.Insert(0, "Left");
            }
        }

        if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
        {
            if (!movement.Contains("Down"))
            {
                movement.Insert(0, "Down");
            }
        }

        if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow))
        {
            if (!movement.Contains("Right"))
            {
                movement.Insert(0, "Right");
            }
        }

        if (Input.GetKeyUp(KeyCode.W) || Input.GetKeyUp(KeyCode.UpArrow))
        {
            if (movement.Contains("Up"))
            {
                movement.Remove("Up");
            }
        }

        if (Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.LeftArrow))
        {
            if (movement.Contains("Left"))
            {
                movement.Remove("Left");
            }
        }

        if (Input.GetKeyUp(KeyCode.S) || Input.GetKeyUp(KeyCode.DownArrow))
        {
            if (movement.Contains("Down"))
            {
                movement.Remove("Down");
            }
        }

        if (Input.GetKeyUp(KeyCode.D) || Input.GetKeyUp(KeyCode.RightArrow))
        {
            if (movement.Contains("Right"))
            {
                movement.Remove("Right");
            }
        }

    }

    /// <summary>
    /// Only movement[0], the newest held key, is tried; if that cell is blocked, no other held
    /// direction is tried this frame.
    /// </summary>
    void AttemptMove()
    {
        if (movement.Count > 0)
        {
            if (movement[0] == "Up")
            {
                // With the row offset, position (3, 4) checks floor[6, 3] for Up, floor[4, 3] for
                // Down and floor[5, 2] or floor[5, 4] for Left or Right; the int casts truncate
                // the position.
                if (floor[(int)transform.position.y + 2, (int)transform.position.x] != 1)
                {
                    animator.SetTrigger("PlayerMove");
                    // Cleared before the coroutine starts so the next frames' Update does not
                    // start a second overlapping move.
                    playerturn = false;
                    StartCoroutine(Move(0, 1));
                }

            }
            else if (movement[0] == "Down")
            {
                if (floor[(int)transform.position.y, (int)transform.position.x] != 1)
                {
                    animator.SetTrigger("PlayerMove");
                    playerturn = false;
                    StartCoroutine(Move(0, -1));
                }
            }
            else if (movement[0] == "Left")
            {
                if (floor[(int)transform.position.y + 1, (int)transform.position.x - 1] != 1)
                {
                    animator.SetTrigger("PlayerMove");
                    playerturn = false;
                    // Facing is done by a Y rotation of 180 or 0; the camera's local Y rotation
                    // and z position (10 or -10) are set alongside it for each facing.
                    transform.eulerAngles = new Vector3(0, 180, 0);
                    cam.transform.localEulerAngles = new Vector3(0, -180, 0);
                    cam.transform.localPosition = new Vector3(0, 0.3f, 10);
                    StartCoroutine(Move(-1, 0));
                }
            }
            else if (movement[0] == "Right")
            {
                if (floor[(int)transform.position.y + 1, (int)transform.position.x + 1] != 1)
                {
                    animator.SetTrigger("PlayerMove");
                    playerturn = false;
                    transform.eulerAngles = new Vector3(0, 0, 0);
                    cam.transform.localEulerAngles = new Vector3(0, 0, 0);
                    cam.transform.localPosition = new Vector3(0, 0.3f, -10);
                    StartCoroutine(Move(1, 0));
                }
            }
        }
    }

    IEnumerator Move(int xdir, int ydir)
    {

        Vector3 movement = new Vector2(xdir, ydir);
        Vector3 destination = transform.position + movement;
        float sqrRemainingDistance = (transform.position - movement).sqrMagnitude;
        while (transform.position != destination)
        {

            // The step is floor(500 × deltaTime) / 50 but at least 0.02 units; at deltaTime 0.016
            // that is 8 / 50 = 0.16 units per frame, so one cell takes about seven frames.
            Vector3 newPosition =
            Vector3.MoveTowards(rb2D.position, destination,
                Mathf.Max(Mathf.Floor(10f * Time.deltaTime * 50f), 1f) / 50f);
            rb2D.MovePosition(newPosition);
            sqrRemainingDistance = (transform.position - movement).sqrMagnitude;
            yield return null;
        }
        // The short pause after arriving delays the next turn, so a held key steps in distinct
        // moves.
        yield return new WaitForSeconds(0.1f);

        newturn = true;
        playerturn = true;

    }


}
