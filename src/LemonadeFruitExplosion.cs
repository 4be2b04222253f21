/*
 * This colors a particle burst and sets its x and y velocity ranges from -30 times each component
 * of the normalized direction up to zero.
 */
using UnityEngine;

public class LemonadeFruitExplosion : MonoBehaviour
{
    public void Init(Vector3 direction, Color color)
    {
        GetComponent<ParticleSystem>().startColor = color;
        ParticleSystem.VelocityOverLifetimeModule vel = GetComponent<ParticleSystem>().velocityOverLifetime;
        vel.x = new ParticleSystem.MinMaxCurve(-30, 30);
        vel.y = new ParticleSystem.MinMaxCurve(0, 0);

        Vector3 dir = Vector3.Normalize(direction);

        vel.x = new ParticleSystem.MinMaxCurve(-30.0f * dir.x, 0);
        vel.y = new ParticleSystem.MinMaxCurve(-30.0f * dir.y, 0);
    }
}
