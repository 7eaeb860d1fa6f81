/*
 * Plays frame animations on the GeekSprite on the same object by swapping that sprite's reference
 * whenever the computed frame index changes. Play looks up an animation by name in the current
 * sprite's collection, and Update then advances elapsed time and derives the frame from the frame
 * rate and speed multiplier. Stop rewinds to the start, while Pause keeps the elapsed time so
 * playback can resume. While enabled, the GeekSprite is hidden in the inspector.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
[RequireComponent(typeof(GeekSprite))]
public class AnimatedGeekSprite : MonoBehaviour {
    public List<string> animations = new List<string>();
    
    [HideInInspector]
    private float position;
    private bool isPlaying;

    [HideInInspector]
    public GeekSpriteAnimation currentAnimation;

    public float speedMulti = 1.0f;

    [HideInInspector]
    public int frame;

    /// <summary>
    /// Calls GetComponent on every access, so nothing is cached.
    /// </summary>
    private GeekSprite geekSprite { get { return GetComponent<GeekSprite>(); } }

    void Start() {
        position = 0.0f;
        isPlaying = false;
        if (currentAnimation != null) {
            isPlaying = true;
        }
    }

    void Update() {
        if (isPlaying && currentAnimation != null) {
            position += Time.deltaTime;

            // Seconds per frame is 1 / (frameRate * speedMulti), and the result wraps around the
            // sprite count so the animation loops; e.g. 30 fps, speed 1, 0.5 s elapsed gives
            // floor(15) = 15, and with 10 sprites that is frame 5.
            int newFrame = Mathf.FloorToInt(position / (1.0f / (currentAnimation.frameRate * speedMulti))) % currentAnimation.sprites.Count;

            // The sprite is only swapped when the index changes, because each SwapSprite rebuilds
            // the whole mesh.
            if (frame != newFrame) {
                frame = newFrame;
                // Each frame's reference carries its own config, so layout settings can change
                // from frame to frame.
                geekSprite.SwapSprite(currentAnimation.sprites[frame], currentAnimation.sprites[frame].config);
            }
        }
    }

    /// <summary>
    /// The first animation whose name matches wins, and false means no match. Elapsed time is not
    /// reset here, so call Stop first to start from frame 0.
    /// </summary>
    public bool Play(string name) {
        var anims = geekSprite.sprite.collection.animations;
        foreach (var item in anims) {
            if (item.name == name) {
                currentAnimation = item;
                isPlaying = true;

                return true;
            }
        }

        return false;
    }

    void OnEnable() {
        geekSprite.hideFlags = HideFlags.HideInInspector;
    }

    void OnDisable() {
        geekSprite.hideFlags = HideFlags.None;
    }

    public void ClearAnimation() {
        Stop();
        currentAnimation = null;
    }

    public void Stop() {
        isPlaying = false;
        // Stop rewinds to the start, unlike Pause, which keeps position so playback continues from
        // the same point.
        position = 0.0f;
    }

    public void Pause() {
        isPlaying = false;
    }
}
