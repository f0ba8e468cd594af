// Stand-in for the Unity engine: the components the game's scripts use, each in its plainest
// form. No rendering and no audio output: a played clip is a line in the log. An Animator has no
// clips; every state lasts 1 s. A NavMeshAgent walks straight to its destination.
namespace UnityEngine
{
    public class Animator : Component
    {
        /// <summary>Stand-in only: the state now playing.</summary>
        public string state = "";
        float time;

        /// <summary>Keeps the time when that state already plays.</summary>
        public void Play(string stateName)
        {
            if (stateName != state)
                Play(stateName, 0, 0);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            time = normalizedTime;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state, time);
        internal void Tick() => time += Time.deltaTime;
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        public readonly float normalizedTime;

        internal AnimatorStateInfo(string state, float normalizedTime)
        {
            this.state = state;
            this.normalizedTime = normalizedTime;
        }

        public bool IsName(string name) => name == state;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Engine.Log($"play {clip?.name} at {position}");
    }

    /// <summary>A sphere of radius about its transform.</summary>
    public class Collider : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public class Collision
    {
        internal Collision(Transform transform) => this.transform = transform;
        public Transform transform { get; }
    }
}

namespace UnityEngine.UI
{
    public class Slider : Component
    {
        public float value;
    }

    public class Text : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Component
    {
        public float speed = 3.5f;
        public bool isStopped;
        Vector3? destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        internal void Tick()
        {
            if (isStopped || destination == null)
                return;
            var way = destination.Value - transform.position;
            float step = speed * Time.deltaTime, distance = way.magnitude;
            transform.position = distance <= step ? destination.Value : transform.position + way * (step / distance);
        }
    }
}
