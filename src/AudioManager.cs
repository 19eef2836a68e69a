/*
 * Builds one AudioSource per configured Sound on its own GameObject when it wakes, then starts the
 * "theme" entry on Start. Other classes reach it through the static Instance and name the sound
 * they want. Each public method finds that entry with Array.Find, logs a warning and returns if
 * the name is absent, and otherwise acts on the entry's source. Play and Play_d first swap in a
 * random clip, while Mute and Unmute move the volume between zero and the configured value.
 */
using UnityEngine.Audio;
using System;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Awake reads clips[0] of each entry, so every entry needs at least one clip.
    /// </summary>
    public Sound[] sounds;

    // Singleton
    static AudioManager instance;
    public static AudioManager Instance {
        get { return instance; } 
        set { instance = value; }
    }

    void Awake() {
        MakeSingleton();

        foreach (Sound sound in sounds) {
            sound.source = gameObject.AddComponent<AudioSource>();
            sound.source.clip = sound.clips[0];
            sound.source.volume = sound.volume;
            sound.source.pitch = sound.pitch;
            sound.source.loop = sound.loop;
        }
    }

    void Start() {
        Play("theme");
    }

    void MakeSingleton() {
        if (Instance == null) {
            instance = this;
            DontDestroyOnLoad(gameObject);
        } else {
            Destroy(gameObject);
        }
    }

    public void Play (string name) {
        Sound sound = Array.Find(sounds, sound => sound.name == name);
        
        if (sound == null) {
            Debug.LogWarning("Sound: " + name + "not found!");
            return;
        }

        // The int overload of Random.Range excludes its upper bound, so with three clips it picks
        // index 0, 1 or 2.
        sound.source.clip = sound.clips[UnityEngine.Random.Range(0, sound.clips.Length)];
        sound.source.Play();
    }

    public void Play_d (string name, float sec) {
        Sound sound = Array.Find(sounds, sound => sound.name == name);
        
        if (sound == null) {
            Debug.LogWarning("Sound: " + name + "not found!");
            return;
        }

        sound.source.clip = sound.clips[UnityEngine.Random.Range(0, sound.clips.Length)];
        sound.source.PlayDelayed(sec);
    }

    public void Mute (string name) {
        Sound sound = Array.Find(sounds, sound => sound.name == name);
        
        if (sound == null) {
            Debug.LogWarning("Sound: " + name + "not found!");
            return;
        }

        // The source keeps playing silently; Unmute restores the configured volume.
        sound.source.volume = 0f;
    }

    public void Unmute (string name) {
        Sound sound = Array.Find(sounds, sound => sound.name == name);
        
        if (sound == null) {
            Debug.LogWarning("Sound: " + name + "not found!");
            return;
        }

        sound.source.volume = sound.volume;
    }

    public void Pause (string name) {
        Sound sound = Array.Find(sounds, sound => sound.name == name);
        
        if (sound == null) {
            Debug.LogWarning("Sound: " + name + "not found!");
            return;
        }
        if (sound.source == null) return;
        else sound.source.Pause();
    }

    public void Unpause (string name) {
        Sound sound = Array.Find(sounds, sound => sound.name == name);
        
        if (sound == null) {
            Debug.LogWarning("Sound: " + name + "not found!");
            return;
        }

        sound.source.UnPause();
    }
}
