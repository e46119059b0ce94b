/*
 * Holds per-tire state for tire marks and particle emission, with -1 index and time defaults.
 */
using UnityEngine;

namespace EVP
{
	public class TireFxData
	{
		public int lastMarksIndex = -1;

		public TireMarksRenderer lastRenderer;

		public float marksDelta;

		public float lastParticleTime = -1f;

		public TireParticleEmitter lastEmitter;

		public float slipTime;
	}
}
