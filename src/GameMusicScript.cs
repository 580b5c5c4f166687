/*
 * Controls the music AudioSource on the same object. Its volume is gain times fade level times the
 * user slider, clamped to 0..1. panVolume starts a timed fade that Update advances each frame,
 * setVolume jumps at once, and setSlider saves the user's setting. attemptChangeTrack picks a clip
 * from musicFiles by world, with slot 0 for the menu.
 */
using System;
using UnityEngine;

[Serializable]
public class GameMusicScript : MonoBehaviour
{
    public AudioClip[] musicFiles;
    private int number = -1;
    private float gain = 0.65f;
    private float musicslider = 1f;

    public virtual float getSlider() { return this.musicslider; }

    private float level = 1f;
    private float volumeLevelTo;
    private float volumeLevelFrom;
    private float timer;
    private float panLength;

    public virtual void Start() {
        this.number = -1;
        this.level = this.volumeLevelTo = this.volumeLevelFrom = 1f;
        this.musicslider = PlayerPrefs.GetFloat("musicslider", 1f);
        this.GetComponent<AudioSource>().mute = false;
        this.applyVolume();
    }

    public virtual void applyVolume() {
        this.GetComponent<AudioSource>().volume =
            Mathf.Clamp01(this.gain * this.level * this.musicslider);
    }

    public virtual void Update() {
        if (this.timer <= 0f)
            return;
        this.timer -= Time.deltaTime;
        // The timer counts down from panLength, so the weight goes from 1 to 0 and the level moves
        // from volumeLevelFrom to volumeLevelTo. Example: fading 0.2 to 1 over 1 s gives 0.6 with
        // 0.5 s left.
        this.level = Mathf.Lerp(this.volumeLevelTo, this.volumeLevelFrom, this.timer / this.panLength);
        // Snaps to the target once the timer overshoots, since the last frame's delta can push it
        // below zero.
        if (this.timer < 0f)
            this.level = this.volumeLevelTo;
        this.applyVolume();
    }

    public virtual void panVolume(float l, float t) {
        this.volumeLevelFrom = this.level;
        this.volumeLevelTo = Mathf.Clamp01(l);
        this.panLength = t;
        // Keeps the divisor in Update non-zero. A non-positive t skips the fade and applies the
        // level immediately through setVolume.
        if (this.panLength <= 0f)
            this.panLength = 1f;
        this.timer = t;
        if (this.timer <= 0f)
            this.setVolume(l);
    }

    public virtual void setVolume(float l) {
        this.level = Mathf.Clamp01(l);
        this.timer = -1f;
        this.volumeLevelFrom = this.level;
        this.volumeLevelTo = this.level;
        this.applyVolume();
    }

    public virtual void attemptChangeTrack(string world) {
        // "menu" uses slot 0 and worlds use their index plus one, e.g. forest uses 3. An unknown
        // name maps like city, to 1. The call does nothing if that slot is already playing, out of
        // range or empty.
        int index = world != "menu"
            ? GameManagerScript.getWorldIndexFromWorld(world) + 1
            : 0;
        if (this.number == index || index < 0 || index >= this.musicFiles.Length || this.musicFiles[index] == null)
            return;
        this.number = index;
        this.GetComponent<AudioSource>().clip = this.musicFiles[this.number];
        this.GetComponent<AudioSource>().Play();
    }

    public virtual void toggleMute() {
    }

    public virtual void setSlider(float amount) {
        this.musicslider = Mathf.Clamp01(amount);
        this.applyVolume();
        PlayerPrefs.SetFloat("musicslider", this.musicslider);
    }
}
