/*
 * Contract for frame-indexed animation: loop and end flags, position, Play/Pause/Stop, and
 * RealeaseTemporary.
 */
using UnityEngine;

public interface IAnimation
{
    int FrameIndex { get; set; }
    bool IsLoop { get; set; }
    bool IsEnd { get; set; }
    Vector3 Position { get; set; }
    void SetPosition(Vector3 vector);
    void Stop();
    void Pause();
    void Play(int index, bool loop = false);
    void RealeaseTemporary();
}
