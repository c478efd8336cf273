/*
 * Keeps a pool of pre-instantiated particle effects per effect type and hands them out for reuse
 * instead of spawning new ones. Awake registers the static Instance and builds the pool on levels
 * other than 0 and 1. Each MakeParticle overload borrows a system through GetAvailableParticle,
 * which moves it to the back of its list so the next pick favours older ones. The timed overloads
 * then position and restart the effect and stop it after lifeTime.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ParticleItem
{
	public GameObject particleHigh;
	public GameObject particleLow;

	public int poolDepth;
}

public class ParticleManager : MonoBehaviour
{
	/// <summary>
	/// Values are used as indexes into the particles list, so that list needs one entry per value
	/// in this order, up to but not including Max.
	/// </summary>
	public enum eParticleType
	{
		fxGroundExplosion,
		fxZombieHitRed,
		fxZombieHitGreen,
		fxBloodDecal,
		fxCollisionSparks,
		fxSnowDustFromobjects,
		Max
	}

    public static ParticleManager Instance;

	/// <summary>
	/// Filled once by LoadPool; looking up a type that was never loaded throws.
	/// </summary>
	Dictionary<eParticleType, List<ParticleSystem>>	particlePool = new Dictionary<eParticleType, List<ParticleSystem>>();
	public List<ParticleItem> particles = new List<ParticleItem>();

    void Awake()
    {
        Instance = this;

		if(Application.loadedLevel != 0)
		{
			// Together with the level 1 check in LoadPool, no pool is built on levels 0 and 1.
			LoadPool();
		}
    }

    void Start()
    {
    }

	void LoadPool()
	{
		if(Application.loadedLevel == 1)
			return;
		
		for(eParticleType pType = eParticleType.fxGroundExplosion; pType < eParticleType.Max; pType++)
		{
			List<ParticleSystem> parts = new List<ParticleSystem>();
			for(int i = 0; i < particles[(int)pType].poolDepth; i++)
			{
				GameObject part;

				// Quality at or below medium takes the low prefab; higher quality takes the high
				// one.
				if(CGame.Instance.player.Quality <= GfxSettings.eQualityDetail.medium)
				{
					part = Instantiate(particles[(int)pType].particleLow) as GameObject;
				}
				else
				{
					part = Instantiate(particles[(int)pType].particleHigh) as GameObject;
				}

				ParticleSystem ps = part.GetComponent<ParticleSystem>();
				// Instances without a ParticleSystem are destroyed and not counted again, so a
				// list can end up shorter than poolDepth.
				if(ps == null)
				{
					DestroyImmediate(part);
					continue;
				}
				else
				{
					ps.transform.parent = transform;
					ps.playOnAwake = false;

					parts.Add(ps);
				}
			}

			particlePool.Add(pType, parts);
		}
	}

	ParticleSystem GetAvailableParticle(eParticleType pt)
	{
		List<ParticleSystem> parts = particlePool[pt];
		ParticleSystem avParticle = null;

        // Keeps the last idle system in the list, which is the one used most recently.
        foreach (ParticleSystem p in parts)
        {
            if (!p.isPlaying)
            {
                avParticle = p;
            }
        }

        // If every system is playing, the oldest one is reused. An empty list makes parts[0]
        // throw.
        if (avParticle == null)
        {
            avParticle = parts[0];
        }

		parts.Remove(avParticle);
		parts.Add(avParticle);

		avParticle.Stop(true);

		return avParticle;
	}

    public void MakeParticle(eParticleType pType, Vector3 pos, float lifeTime)
    {
        // Ground explosions are pinned just above y = 0 whatever height is passed in.
        if (pType == eParticleType.fxGroundExplosion)
            pos = new Vector3(pos.x, 0.01f, pos.z);

		ParticleSystem p = GetAvailableParticle(pType);

		p.transform.position = pos;
		// Stopping first restarts an effect that is still running from its previous use.
		p.Stop(true);
		p.Play(true);

		Util.CallWithDelay(lifeTime, () =>
        {
			p.Stop(true);
        });
    }

	public void MakeParticle(eParticleType pType, Vector3 pos, Quaternion rot, float lifeTime)
	{
		if (pType == eParticleType.fxGroundExplosion)
			pos = new Vector3(pos.x, 0.01f, pos.z);

		ParticleSystem p = GetAvailableParticle(pType);

		p.transform.position = pos;
		p.transform.rotation = rot;
		p.Stop(true);
		p.Play(true);

		Util.CallWithDelay(lifeTime, () =>
		{
			p.Stop(true);
		});
	}

	public void MakeParticle(eParticleType pType, Vector3 pos, Quaternion rot, float lifeTime, float speed)
	{
		if (pType == eParticleType.fxGroundExplosion)
			pos = new Vector3(pos.x, 0.01f, pos.z);
		
		ParticleSystem p = GetAvailableParticle(pType);
		
		p.transform.position = pos;
		p.transform.rotation = rot;
		p.Stop(true);
		p.Play(true);

		p.particleSystem.startSpeed = speed;
		// Only the root and its direct children get the new speed, not deeper descendants.
		for(int i = 0; i < p.transform.childCount; i++)
		{
			p.transform.GetChild(i).particleSystem.startSpeed = speed;
		}
		
		Util.CallWithDelay(lifeTime, () =>
		{
			p.Stop(true);
		});
	}

	/// <summary>
	/// The effect stays where it was and has no timed stop.
	/// </summary>
	public GameObject MakeParticle(eParticleType pType)
	{
		ParticleSystem p = GetAvailableParticle(pType);
		
		p.Play();

		return p.gameObject;
	}
}
