using UnityEngine;

namespace CompleteProject
{
	public class EnemyShooting : MonoBehaviour
	{
		public int damagePerShot = 20;            // The damage inflicted by each bullet.
		public float timeBetweenBullets = 0.15f;  // The time between each shot.
		public float range = 100f;                // The distance the gun can fire.
		public GameObject Player;
		private float timer;                      // A timer to determine when to fire.
		private Ray shootRay;                     // A ray from the gun end forwards.
		private RaycastHit shootHit;              // A raycast hit to get information about what was hit.
		private int shootableMask;                // A layer mask so the raycast only hits things on the player layer.
		private ParticleSystem gunParticles;      // Reference to the particle system.
		private LineRenderer gunLine;             // Reference to the line renderer.
		private AudioSource gunAudio;             // Reference to the audio source.
		public Light faceLight;
		private float effectsDisplayTime = 0.2f;
		public GameObject ShootingOrigin;         // This must be away from the transform.position.
		private Vector3 Playerpos;
		private MyEnemyAI MEAI;
		
		void Awake()
		{
			shootableMask = LayerMask.GetMask("Player");
			gunParticles = GetComponent<ParticleSystem>();
			gunLine = GetComponent<LineRenderer>();
			gunAudio = GetComponent<AudioSource>();
			Player = GameObject.FindGameObjectWithTag("Player");
			MEAI = transform.root.GetComponent<MyEnemyAI>();
		}
		
		
		void Update()
		{
			Playerpos = Player.transform.position;

			// Aims one unit above the player's pivot. A pivot at y 0 ends the line at y 1.
			Playerpos.y += 1f;

			// Sets the line end to the player every frame, even while the line is hidden. This
			// also replaces the end point set in EnemyShoot.
			gunLine.SetPosition(1, Playerpos);

			if (Player && !MEAI.isDead)
			{
				// Turns the whole root toward the player. The timer only advances while the enemy
				// is alive.
				transform.root.LookAt(Player.transform);
				timer += Time.deltaTime;
			}
			
			// With the defaults, 0.15 * 0.2 = 0.03 s after a shot the line and light switch off.
			if (timer >= timeBetweenBullets * effectsDisplayTime)
			{
				DisableEffects();
			}
		}

		public void DisableEffects()
		{
			gunLine.enabled = false;

			faceLight.enabled = false;
		}
		
		
		public void EnemyShoot()
		{
			gunLine.SetPosition(1, shootHit.point);
            
			print("Enemy is shooting");

			// Resetting the timer keeps the line visible for that 0.03 s window.
			timer = 0f;

			gunAudio.Play();

			// Stop then Play restarts the particles from the beginning, even if they are still
			// playing.
			gunParticles.Stop();
			gunParticles.Play();

			gunLine.enabled = true;

			gunLine.SetPosition(0, transform.position);

			// The ray starts at ShootingOrigin but points along this object's forward.
			shootRay.origin = ShootingOrigin.transform.position; //   from GO "ShootingOrigin"

			shootRay.direction = transform.forward;

            
			
			// The mask only hits the Player layer. A shot is taken only while a Player-tagged
			// object exists and its health is above -5.
			if (GameObject.FindGameObjectWithTag("Player") && Player.GetComponent<PlayerHealth>().CurrentHealth > -5 && Physics.Raycast(shootRay, out shootHit, range, shootableMask))
			{	
				Debug.DrawRay(transform.position, shootRay.direction, Color.red);

				print("Enemy RayCast Starts" + shootHit.transform.gameObject.tag);

				// Needs the Player tag as well as the layer. Each hit deals a fixed 15.
				if (shootHit.transform.gameObject.tag == "Player" )
				{
					print("Player hit");
					PlayerHealth shootableHealth = shootHit.transform.gameObject.GetComponent<PlayerHealth>();

					if (shootableHealth != null )
					{
						print("Player Damage");
						shootableHealth.TakeDamage(15f);
					}
				}
			}

	
		}
	}
}
