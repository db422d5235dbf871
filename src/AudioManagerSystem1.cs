/*
 * Declares the callback that plays a clip under an AudioManagerSystem.Category.
 */
using UnityEngine;

public delegate void OnPlaySound(AudioClip inputAudio, AudioManagerSystem.Category category);
