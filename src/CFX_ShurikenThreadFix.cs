/*
 * On each enable it turns off emission on every child particle system, waits one frame, then turns
 * emission back on and replays each system with its children.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CFX_ShurikenThreadFix : MonoBehaviour
{

    ParticleSystem[] systems;

    void OnEnable()
    {
        this.systems = this.GetComponentsInChildren<ParticleSystem>();
        foreach (var system in this.systems)
        {
            system.enableEmission = false;
        }
        StartCoroutine("WaitFrame");
    }

    IEnumerator WaitFrame()
    {
        yield return null;
        foreach (var system in this.systems)
        {
            system.enableEmission = true;
            system.Play(true);
        }
    }

}
