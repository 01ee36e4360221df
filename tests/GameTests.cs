/*
 * Checks, on the stub engine, grid moves by tapped and held keys, the single sound manager and its
 * effects. Each test starts from a freshly built scene after one frame, so Awake and Start have
 * run.
 */
using UnityEngine;
using Xunit;

public class GameTests
{
    public GameTests()
    {
        // GameObject.all and SoundManager.instance are static and outlive a test; without
        // clearing, old scripts would keep running each frame and the new sound manager would meet
        // the old instance.
        GameObject.all.Clear();
        SoundManager.instance = null;
        Game.Scene();
        Engine.Frame();
    }

    static void Until(int turns)
    {
        // The 1000-frame cap turns a stuck move into a failed assert instead of a hang.
        for (int frame = 0; frame < 1000 && Game.gameManager.turns < turns; frame++)
        {
            Engine.Frame();
        }
    }

    [Fact]
    public void TapsMoveOneCellATurnWallsStopThemAndLeftTurnsRound()
    {
        (KeyCode, float, float, int, float)[] taps =
        {
            (KeyCode.A, 1, 1, 0, 0), (KeyCode.D, 2, 1, 1, 0), (KeyCode.D, 3, 1, 2, 0), (KeyCode.D, 3, 1, 2, 0),
            (KeyCode.W, 3, 2, 3, 0), (KeyCode.W, 3, 2, 3, 0), (KeyCode.A, 2, 2, 4, 180), (KeyCode.S, 2, 1, 5, 180),
            (KeyCode.S, 2, 0, 6, 180), (KeyCode.S, 2, 0, 6, 180), (KeyCode.RightArrow, 3, 0, 7, 0),
            (KeyCode.UpArrow, 3, 1, 8, 0), (KeyCode.LeftArrow, 2, 1, 9, 180), (KeyCode.DownArrow, 2, 0, 10, 180),
        };
        // Each row gives key, expected x, y, turn count and facing; the camera's local y angle
        // must be its negative, and repeated rows show blocked taps change nothing.
        foreach ((KeyCode key, float x, float y, int turns, float facing) in taps)
        {
            Game.Tap(key);
            Transform transform = Game.player.transform;
            Assert.Equal((x, y, turns, facing, -facing), (transform.position.x, transform.position.y,
                Game.gameManager.turns, transform.eulerAngles.y, Game.player.cam.transform.localEulerAngles.y));
        }
        // W stays held; with 1 ms frames its move must still end within Until's 1000 frames.
        Time.deltaTime = 0.001f;
        Input.SetKey(KeyCode.W, true);
        Until(11);
        Time.deltaTime = 0.02f;
        Assert.Equal(11, Game.gameManager.turns);
    }

    [Fact]
    public void LaterHeldKeyLeadsAndTheOtherTakesOverOnRelease()
    {
        Input.SetKey(KeyCode.D, true);
        // SetKey takes effect next frame, so this frame puts D down before S.
        Engine.Frame();
        Input.SetKey(KeyCode.S, true);
        Until(1);
        Input.SetKey(KeyCode.S, false);
        Until(2);
        Input.SetKey(KeyCode.D, false);
        Until(3);
        Assert.Equal((3f, 0f), (Game.player.transform.position.x, Game.player.transform.position.y));
    }

    [Fact]
    public void MusicPlaysOneTrackAtItsVolumeAndOneSoundManagerStays()
    {
        SoundManager first = SoundManager.instance;
        Assert.Contains(first.musicSource.clip, first.musicClips);
        Assert.Equal((0.5f, true), (first.musicSource.volume, first.musicSource.isPlaying));
        SoundManager second = Game.Sound();
        Engine.Frame();
        Assert.True(second.gameObject.destroyed);
        Assert.Same(first, SoundManager.instance);
    }

    [Fact]
    public void EffectsPlayTheClipGivenOrOneOfThemAtARandomPitch()
    {
        SoundManager sound = SoundManager.instance;
        AudioClip[] clips = { new AudioClip(), new AudioClip() };
        sound.PlaySfx(clips[0]);
        Assert.Same(clips[0], sound.fxSource.clip);
        Assert.True(sound.fxSource.isPlaying);
        sound.lowPitchRange = 2;
        sound.highPitchRange = 3;
        sound.RandomizeSfx(clips);
        Assert.Contains(sound.fxSource.clip, clips);
        Assert.InRange(sound.fxSource.pitch, 2, 3);
        // Reset so the range check proves this call set the pitch again.
        sound.fxSource.pitch = 1;
        sound.RandomizeSfx(clips[1]);
        Assert.Same(clips[1], sound.fxSource.clip);
        Assert.InRange(sound.fxSource.pitch, 2, 3);
    }
}
