/*
 * Plays audio clips through one lazily created shared instance that keeps a pool of AudioSource
 * components on a single host GameObject. Init stores the host. Play reuses the first pooled
 * source that is not playing, or adds a new one to the host when none is free, so overlapping
 * clips each get their own source.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public sealed class AudioSourceManager {

    private static AudioSourceManager instance = null;
    private AudioSourceManager() {
        audioSources = new List<AudioSource>();
    }
    public static AudioSourceManager Instance {
        get {
            if (instance == null) {
                instance = new AudioSourceManager();
            }
            return instance;
        }
    }

    private List<AudioSource> audioSources;

    private GameObject mGameObject;

    public void Init(GameObject gameobject) {
        mGameObject = gameobject;
    }

    public void Play(AudioClip clip) {
        if (clip == null) {
            Debug.Log("clip is null, return.");
            return;
        }
        AudioSource audioSource = null;
        foreach (AudioSource audio in audioSources) {
            if (audio != null && !audio.isPlaying) {
                audioSource = audio;
                break;
            }
        }
        // A new source is added only when every pooled entry is playing or destroyed, so Init must
        // have run before this point or the AddComponent call has no host.
        if (audioSource == null) {
            audioSource = mGameObject.AddComponent<AudioSource>();
            audioSources.Add(audioSource);
        }
        audioSource.clip = clip;
        audioSource.Play();
    }
}
