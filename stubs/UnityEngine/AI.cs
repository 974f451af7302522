// A plain stand-in for the Unity engine: navigation, with the whole ground walkable.
namespace UnityEngine.AI
{
	public class NavMeshPath
	{
		public Vector3[] corners = new Vector3[0];
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f, stoppingDistance;
		public Vector3 velocity { get; private set; }
		public bool hasPath { get; private set; }
		public bool pathPending => false;
		public bool isOnNavMesh => true;
		Vector3 destination;

		public NavMeshPath path => new NavMeshPath { corners = hasPath ? new[] { transform.position, destination } : new Vector3[0] };

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			hasPath = true;
			return true;
		}

		/// <summary>Walks straight toward the destination until within stoppingDistance, facing the way it goes.</summary>
		internal void Tick()
		{
			Vector3 to = destination - transform.position;
			float step = Mathf.Min(speed * Time.deltaTime, to.magnitude - stoppingDistance);
			if (!hasPath || step <= 0)
			{
				velocity = Vector3.zero;
				return;
			}
			transform.position += to.normalized * step;
			velocity = to.normalized * (step / Time.deltaTime);
			if (to.x != 0 || to.z != 0)
				transform.rotation = Quaternion.LookRotation(new Vector3(to.x, 0, to.z));
		}
	}
}
