/*
 * Starts and stops the single machine-loop AudioSource, reached through the Singleton's Instance
 * lookup.
 */
using UnityEngine;

public class SoundManager : Singleton<SoundManager>
{
    public AudioSource machineLoop;

    public void PlayMachineSound()
    {
        machineLoop.Play();
    }

    public void StopInGameLoop()
    {
        machineLoop.Stop();
    }
}
