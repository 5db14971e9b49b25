/*
 * Switches between two groups of particle systems by turning emission on for one list and off for
 * the other. Start picks the normal group, and the two public methods mirror each other.
 */
using UnityEngine;
using System.Collections.Generic;

public class changePsystColor : MonoBehaviour {
	public List<ParticleSystem> normalPsysts;
	public List<ParticleSystem> otherPsysts;
	// Use this for initialization
	void Start () {
		SwitchToNormal();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SwitchToNormal () {
		normalPsysts.ForEach((ParticleSystem ps) => {
			// The emission module is a handle to the particle system, so setting enabled on this
			// local copy still changes the system.
			var em = ps.emission;
			em.enabled = true;
		});

		otherPsysts.ForEach((ParticleSystem ps) => {
			var em = ps.emission;
			em.enabled = false;
		});
	}

	public void SwitchToOther () {
		normalPsysts.ForEach((ParticleSystem ps) => {
			var em = ps.emission;
			em.enabled = false;
		});

		otherPsysts.ForEach((ParticleSystem ps) => {
			var em = ps.emission;
			em.enabled = true;
		});
	}
}
