/*
 * Builds a rows-by-columns map at Start whose border cells are 1 and the rest 0 (for 5 by 5, a
 * 3-by-3 inner block of 0), hands it and its size to the player, and counts turns when NewTurn is
 * called.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public Player player;
    public int rows = 5;
    public int columns = 5;
    public int turns;

    void Start()
    {
        int[,] map = new int[rows, columns];
        for (int row = 0; row < rows; row++)
        {
            for (int column = 0; column < columns; column++)
            {
                if (row == 0 || column == 0 || row == rows - 1 || column == columns - 1)
                {
                    map[row, column] = 1;
                }
            }
        }
        player.rows = rows;
        player.columns = columns;
        player.NewLevel(map);
    }

    public void NewTurn()
    {
        turns++;
    }
}
