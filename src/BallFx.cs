/*
 * Pooled particle effect that calls DestroyPoolInstance from LateUpdate once its particle system
 * is no longer alive.
 */
using UnityEngine;

public class BallFx : PoolInstance
{
    public ParticleSystem particleSystemComponent;

    private void Awake()
    {

    }

    private void LateUpdate()
    {
        if (!particleSystemComponent.IsAlive())
            DestroyPoolInstance();
    }
}
