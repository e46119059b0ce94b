// Stand-in for Unity's navigation (UnityEngine.AI): the agent walks straight to its destination
// at its speed, turning to face the way, until it is within stoppingDistance. No navmesh.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public Vector3 velocity { get; private set; }
        public Vector3 destination { get; private set; }
        public bool isStopped { get; private set; }
        bool hasPath;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        public void Stop() => isStopped = true;
        public void Resume() => isStopped = false;

        /// <summary>Called by EngineHost each frame, like a script's Update.</summary>
        internal void Walk()
        {
            Vector3 way = destination - transform.position;
            float distance = way.magnitude;
            velocity = Vector3.zero;
            if (!hasPath || isStopped || distance <= stoppingDistance || speed <= 0f || Time.deltaTime <= 0f) return;
            float step = speed * Time.deltaTime;
            transform.position = step >= distance ? destination : transform.position + way / distance * step;
            transform.rotation = Quaternion.LookRotation(way);
            velocity = way / distance * speed;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Scenes are loaded through Application.LoadLevelAsync and EngineHost here.</summary>
    public static class SceneManager { }
}
