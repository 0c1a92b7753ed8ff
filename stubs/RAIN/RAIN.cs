// Stand-in for the RAIN AI plug-in's called surface: the rig and its AI with working memory,
// the action base class, expressions and waypoint navigation. There is no behaviour-tree runner:
// the tree is an editor asset, so its host runs the actions (Start, Execute each frame, Stop).
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace RAIN.Memory
{
	public class RAINMemory
	{
		readonly Dictionary<string, object> _items = new Dictionary<string, object>();
		public void SetItem<T>(string name, T value) { _items[name] = value; }
		/// <summary>default(T) for a missing item or one of another type.</summary>
		public T GetItem<T>(string name) { return _items.TryGetValue(name, out object v) && v is T t ? t : default(T); }
	}
}

namespace RAIN.Core
{
	using RAIN.Memory;

	public class Kinematic
	{
		readonly AI _ai;
		internal Kinematic(AI ai) { _ai = ai; }
		public Vector3 Position { get { return _ai.Body.transform.position; } }
	}

	public class AI
	{
		readonly AIRig _rig;
		internal AI(AIRig rig) { _rig = rig; Kinematic = new Kinematic(this); }
		/// <summary>The object the rig sits under.</summary>
		public GameObject Body { get { return _rig.transform.parent == null ? _rig.gameObject : _rig.transform.parent.gameObject; } }
		public Kinematic Kinematic { get; private set; }
		public bool IsActive = true;
		public RAINMemory WorkingMemory { get; } = new RAINMemory();
	}

	public class AIRig : MonoBehaviour
	{
		AI _ai;
		public AI AI { get { return _ai ?? (_ai = new AI(this)); } }
	}
}

namespace RAIN.Action
{
	using RAIN.Core;

	[System.AttributeUsage(System.AttributeTargets.Class)]
	public sealed class RAINActionAttribute : System.Attribute
	{
		public RAINActionAttribute() { }
		public RAINActionAttribute(string name) { }
	}

	public class RAINAction
	{
		public enum ActionResult { SUCCESS, RUNNING, FAILURE }
		public virtual void Start(AI ai) { }
		public virtual ActionResult Execute(AI ai) { return ActionResult.SUCCESS; }
		public virtual void Stop(AI ai) { }
	}
}

namespace RAIN.Representation
{
	using RAIN.Memory;

	/// <summary>The text entered for a field: a number, true/false, or the name of a memory variable.</summary>
	public class Expression
	{
		public string ExpressionAsEntered = "";
		public bool IsValid { get { return !string.IsNullOrEmpty(ExpressionAsEntered); } }

		public T Evaluate<T>(float deltaTime, RAINMemory memory)
		{
			string text = ExpressionAsEntered.Trim();
			if (bool.TryParse(text, out bool b))
				return (T)System.Convert.ChangeType(b, typeof(T));
			if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
				return (T)System.Convert.ChangeType(f, typeof(T), CultureInfo.InvariantCulture);
			return memory.GetItem<T>(text);
		}
	}
}

namespace RAIN.Navigation.Graph
{
	public class NavigationGraphEdge
	{
		public NavigationGraphNode ToNode { get; internal set; }
	}

	public class NavigationGraphNode
	{
		internal readonly List<NavigationGraphEdge> edges = new List<NavigationGraphEdge>();
		internal Vector3 position;
		internal Transform space;
		/// <summary>The node's position in world space.</summary>
		public Vector3 Localize() { return space == null ? position : space.TransformPoint(position); }
		public int OutEdgeCount { get { return edges.Count; } }
		public NavigationGraphEdge EdgeOut(int index) { return edges[index]; }
	}

	public class NavigationGraph
	{
		internal readonly List<NavigationGraphNode> nodes = new List<NavigationGraphNode>();
		public NavigationGraphNode GetNode(int index) { return nodes[index]; }
	}
}

namespace RAIN.Navigation.Waypoints
{
	using RAIN.Navigation.Graph;

	/// <summary>Waypoints, in the rig's space, and the connections between them.</summary>
	public class WaypointSet
	{
		internal Transform space;
		public NavigationGraph Graph { get; } = new NavigationGraph();

		public int AddWaypoint(Vector3 localPosition)
		{
			Graph.nodes.Add(new NavigationGraphNode { position = localPosition, space = space });
			return Graph.nodes.Count - 1;
		}

		/// <summary>Connects two waypoints both ways.</summary>
		public void AddConnection(int a, int b)
		{
			Graph.nodes[a].edges.Add(new NavigationGraphEdge { ToNode = Graph.nodes[b] });
			Graph.nodes[b].edges.Add(new NavigationGraphEdge { ToNode = Graph.nodes[a] });
		}

		public int GetClosestWaypointIndex(Vector3 position)
		{
			int best = -1;
			for (int i = 0; i < Graph.nodes.Count; i++)
				if (best < 0 || (Graph.nodes[i].Localize() - position).magnitude < (Graph.nodes[best].Localize() - position).magnitude)
					best = i;
			return best;
		}
	}

	public class WaypointRig : MonoBehaviour
	{
		WaypointSet _set;
		public WaypointSet WaypointSet { get { return _set ?? (_set = new WaypointSet { space = transform }); } }
	}
}

namespace RAIN.Navigation
{
	using RAIN.Navigation.Waypoints;

	public class NavigationManager
	{
		public static NavigationManager Instance { get; } = new NavigationManager();

		/// <summary>The set of the active waypoint rig whose object has that name.</summary>
		public WaypointSet GetWaypointSet(string name)
		{
			WaypointRig rig = PlayerLoop.behaviours.OfType<WaypointRig>().FirstOrDefault(r => r.gameObject.activeInHierarchy && r.name == name);
			return rig == null ? null : rig.WaypointSet;
		}
	}
}

// Namespaces the scripts only import; a namespace exists for them once it holds a type.
namespace RAIN.Entities { internal static class Namespace { } }
namespace RAIN.BehaviorTrees { internal static class Namespace { } }
namespace RAIN.ContextParameters { internal static class Namespace { } }
namespace RAIN.Navigation.NavMesh { internal static class Namespace { } }
namespace RAIN.Navigation.Targets { internal static class Namespace { } }
