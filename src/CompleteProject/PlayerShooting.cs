using UnityEngine;

namespace CompleteProject
{
	public class PlayerShooting : MonoBehaviour
	{
		public MyGameManager GM;
        public int damagePerShot = 20;            // The damage inflicted by each bullet.
		public float timeBetweenBullets = 0.15f;  // The time between each shot.
		public float range = 100f;                // The distance the gun can fire.
		public bool canFire;
		
		float timer;                              // A timer to determine when to fire.
		Ray shootRay;                             // A ray from the gun end forwards.
		RaycastHit shootHit;                      // A raycast hit to get information about what was hit.
		int shootableMask;                        // A layer mask so the raycast only hits things on the shootable layer.
		ParticleSystem gunParticles;              // Reference to the particle system.
		LineRenderer gunLine;                     // Reference to the line renderer.
		AudioSource gunAudio;                     // Reference to the audio source.
		public Light faceLight;
		float effectsDisplayTime = 0.2f;
		public GameObject ShootOrigin;
		
		void Awake()
		{
			// Only colliders on the Shootable layer can be hit.
			shootableMask = LayerMask.GetMask("Shootable");
			// Particles and line sit on ShootOrigin, while audio sits on this object.
			gunParticles = ShootOrigin.GetComponent<ParticleSystem>();
			gunLine = ShootOrigin.GetComponent<LineRenderer>();
			gunAudio = GetComponent<AudioSource>();
		}
		
		
		void Update()
		{
			timer += Time.deltaTime;
            
			// With the defaults, 0.15 * 0.2 = 0.03 s after Shoot the line and light switch off.
			if (timer >= timeBetweenBullets * effectsDisplayTime)
			{
				DisableEffects();
			}
		}

		
		public void FiringPanelPointerUp()
		{
			canFire = false;
		}

		/// <summary>
		/// Shoot itself never reads canFire.
		/// </summary>
		public void FiringPanelPointerDown()
		{
			canFire = true;
		}


		public void DisableEffects()
		{
			// Disable the line renderer and the light.
			gunLine.enabled = false;

			faceLight.enabled = false;
		}
		
		
		public void Shoot()
		{
            
			print("Shoot Method Called!");

			timer = 0f;

			gunAudio.Play();

			faceLight.enabled = true;

			gunParticles.Stop();
			gunParticles.Play();

			gunLine.enabled = true;

			gunLine.SetPosition(0, ShootOrigin.transform.position);

			shootRay.origin = ShootOrigin.transform.position;

			// The ray starts at ShootOrigin but uses this object's forward.
			shootRay.direction = transform.forward;

			if (Physics.Raycast(shootRay, out shootHit, range, shootableMask))
			{
				print("Shoothit name: " + shootHit.transform.name);
				// Failing the level does not stop this shot. Enemy damage and the line still
				// follow.
				if (shootHit.transform.tag == "Civilian")
				{
					print("you shoot the civilian");
					GM.UIM.ShowLevelFail();
				}
				// Looks only on the hit collider's own object, so an enemy with MyEnemyAI on a
				// parent takes no damage. Each hit deals a fixed 60.
				if (shootHit.collider.GetComponent<MyEnemyAI>())
				{
					print("EnemyAI Hitted");
					MyEnemyAI EnemyHealth = shootHit.collider.GetComponent<MyEnemyAI>();
					if (EnemyHealth != null)
					{
						//Unit Takes Damage
						EnemyHealth.EnemyDamage(60f);
						print("Apply Damage");
					}
				}

				print("Shooting Object name is: " + shootHit.transform.name);
				gunLine.SetPosition(1, shootHit.point);
			}
			else
			{
				// A miss draws the line the full range, 100 units along forward by default.
				gunLine.SetPosition(1, shootRay.origin + shootRay.direction * range);
			}
		}
	}
}
