// The start: builds in code the scene that Unity's editor would hold, then runs frames,
// each line of standard input a row of keys (w, a, s, d) tapped one after another.
using System;
using System.Linq;
using UnityEngine;

public static class Game
{
    public static Player player;
    public static GameManager gameManager;

    public static void Main()
    {
        Scene();
        // Until this frame no script has had Awake or Start, so the music clip is read only after
        // it.
        Engine.Frame();
        Console.WriteLine("music: " + SoundManager.instance.musicSource.clip.name);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            foreach (char key in line.Where("wasd".Contains))
            {
                // The keys arrive in lowercase and match the uppercase enum names only through the
                // ignore-case flag.
                Tap(Enum.Parse<KeyCode>(key.ToString(), true));
            }
            Vector3 position = player.transform.position;
            // Any yaw but exactly 0 reads as left; the tests show left as 180.
            string facing = player.transform.eulerAngles.y == 0 ? "right" : "left";
            Console.WriteLine($"cell ({position.x}, {position.y}), facing {facing}, turn {gameManager.turns}");
        }
    }

    public static SoundManager Sound()
    {
        GameObject sound = new GameObject();
        SoundManager soundManager = sound.AddComponent<SoundManager>();
        soundManager.fxSource = sound.AddComponent<AudioSource>();
        soundManager.musicSource = sound.AddComponent<AudioSource>();
        // Clips are named Track 1 to Track 3.
        soundManager.musicClips = Enumerable.Range(1, 3).Select(n => new AudioClip { name = "Track " + n }).ToArray();
        soundManager.vol = 0.5f;
        return soundManager;
    }

    public static void Scene()
    {
        Sound();
        GameObject body = new GameObject();
        body.transform.position = new Vector3(1, 1, 0);
        body.AddComponent<Animator>();
        body.AddComponent<BoxCollider2D>();
        body.AddComponent<Rigidbody2D>();
        player = body.AddComponent<Player>();
        new GameObject().AddComponent<Camera>();
        gameManager = new GameObject().AddComponent<GameManager>();
        gameManager.player = player;
        // Both links are set before the first frame, because GameManager's Start hands the map to
        // player.
        player.gameManager = gameManager;
    }

    // A key pressed for one frame, then released, then frames until its move and turn are over.
    public static void Tap(KeyCode key)
    {
        Input.SetKey(key, true);
        Engine.Frame();
        Input.SetKey(key, false);
        // Frames keep running until player.playerturn is true again, so the next tap never lands
        // mid-move.
        do
        {
            Engine.Frame();
        }
        while (!player.playerturn);
        Engine.Frame();
    }
}
