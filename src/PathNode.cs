/*
 * Builds a graph of neighbouring objects tagged "PathNode" and answers AI queries about it. In
 * Awake each node casts a ray to every other tagged node and keeps those whose collider is the
 * first thing hit. In Start, CheckIntegration adds the node to each neighbour's list so that links
 * run both ways, and then, during play, the node drops by 0.75 units. The queries pick a neighbour
 * near a position, a random one, or the furthest one from which the player is hidden. Because of
 * ExecuteInEditMode, Awake and Start also run in the editor.
 */
using UnityEngine;


[ExecuteInEditMode]
public class PathNode : MonoBehaviour
{
    private GameObject[] _availablePathNodes;
    private GameObject distantObject;

    public bool drawDebugLines = true;

    //runs first
    void Awake()
    {
        //check the distance from other PathNodes

        _availablePathNodes = GameObject.FindGameObjectsWithTag("PathNode");
        CustomList<GameObject> targetPathNodes = new CustomList<GameObject>();
        foreach (GameObject gameObject in _availablePathNodes)
        {
            if (gameObject == this.gameObject)
                continue;

            int mask = (1 << 8);

            RaycastHit rayHit;

            if (Physics.Raycast(transform.position, gameObject.transform.position - transform.position, out rayHit, mask))
            {
                // A neighbour counts only when nothing blocks the ray to it, which requires the
                // node to have a collider.
                if (rayHit.collider.gameObject == gameObject)
                    targetPathNodes.Add(gameObject);
            }
        }

        _availablePathNodes = targetPathNodes.ListToArray();
    }

    //then check integration
    private void CheckIntegration()
    {
        if (_availablePathNodes.Length > 0)
        {
            foreach (GameObject pathnode in _availablePathNodes)
            {
                PathNode scriptOfPathNode = pathnode.GetComponent<PathNode>();
                // Relies on every node's Awake having filled its list before any Start runs; a ray
                // that succeeded in only one direction still yields a two-way link.
                if (scriptOfPathNode.IsPathNodePresentOnList(this.gameObject) == false)
                {
                    //we can add ourselves to this list!
                    scriptOfPathNode.AddPathNode(this.gameObject);
                }
            }
        }
    }

    public bool IsPathNodePresentOnList(GameObject gameObject)
    {
        foreach (GameObject go in _availablePathNodes)
        {
            if (go == gameObject)
                return true;
        }

        return false;
    }

    //this adds a defined gameobject to the available pathnodes
    //this is used when another gameobject runs CheckIntegration
    public void AddPathNode(GameObject go)
    {
        // Round-trips through CustomList, whose Add skips an object already present, so repeated
        // calls leave a single entry.
        CustomList<GameObject> targetPathNodes = CustomList<GameObject>.ArrayToList(_availablePathNodes);
        targetPathNodes.Add(go);
        _availablePathNodes = targetPathNodes.ListToArray();
    }

    void Start()
    {
        //then run start
        CheckIntegration();

        // Runs after CheckIntegration in Start, so neighbour rays in Awake used the unlowered
        // position. Only while playing: in the editor the node would sink again on every start.
        if (Application.isPlaying)
        {
            Vector3 pos = transform.position;
            pos.y = pos.y - 0.75f;
            transform.position = pos;
        }
    }

    //draw debug lines
    void OnDrawGizmosSelected()
    {
        Color col = Color.red;
        col.a = 0.5f;
        Gizmos.color = col;

        // When the node is selected, half-transparent red lines show each neighbour link.
        if (_availablePathNodes != null && _availablePathNodes.Length > 0 && drawDebugLines == true)
        {
            foreach (GameObject gameObject in _availablePathNodes)
            {
                Gizmos.DrawLine(transform.position, gameObject.transform.position);
            }
        }
    }

    public GameObject GetClosestPathNodeToTargetPosition(Vector3 targetPosition)
    {
        // Seeded with the first neighbour, so at least one is required; a neighbour replaces it
        // only if the ray from the target toward it first hits an object tagged PathNode lying
        // closer to the target than the current pick.
        GameObject returnPathNode = _availablePathNodes[0];

        RaycastHit rayHit;
        foreach (GameObject pNode in _availablePathNodes)
        {
            if (Physics.Raycast(targetPosition, pNode.transform.position - targetPosition, out rayHit))
		    {
                if (rayHit.collider.tag == "PathNode")
                {
                    if ((rayHit.transform.position - targetPosition).magnitude < (returnPathNode.transform.position - targetPosition).magnitude)
                    {
                        returnPathNode = pNode;
                    }
                }
            }
        }
        return returnPathNode;
    }

    void Update()
    {
        
    }

    public GameObject GetClosestPathNodePosition(Vector3 position, Vector3 lastPosition)
    {
        GameObject winningValue;

        if (_availablePathNodes.Length > 1)
        {
            //create new temporary pathnode
            winningValue = new GameObject();
            GameObject deleteMe = winningValue;
            // The temporary object serves as a far-away starting best: its XZ distance overflows
            // float to infinity, so any real neighbour is closer.
            winningValue.transform.position = new Vector3(float.MaxValue, 0f, float.MaxValue);

            for (int i = 0; i < _availablePathNodes.Length; i++)
            {
                if (StaticFunctions.Vec3MagWithoutY(_availablePathNodes[i].transform.position, position) < StaticFunctions.Vec3MagWithoutY(winningValue.transform.position, position))
                {
                    // A neighbour at the XZ position of lastPosition is skipped. Example: with
                    // neighbours 3 and 5 units away and the nearer one at lastPosition, the one 5
                    // units away is returned.
                    if (!StaticFunctions.CompareWithoutY(_availablePathNodes[i].transform.position, lastPosition))
                    {
                        winningValue = _availablePathNodes[i];
                    }
                }
            }
            //destroy the temporary pathnode
            Destroy(deleteMe);
        }
        else
        {
            // A single neighbour is returned even if it sits at lastPosition.
            winningValue = _availablePathNodes[0];
        }

        return winningValue;
    }

    public GameObject GetRandomPath(Vector3 lastPos)
    {
        if (_availablePathNodes.Length > 1)
        {
            GameObject retgameObject;
            do
            {
                // Draws repeat while the pick matches lastPos on X and Z.
                retgameObject = _availablePathNodes[Random.Range(0, _availablePathNodes.Length)];
            } while (StaticFunctions.CompareWithoutY(retgameObject.transform.position, lastPos));

            return retgameObject;
        }
        return _availablePathNodes[0];
    }

    //from specified pathNode find the furthest away path without collision with the player
    public GameObject GetFurthestUnseenPathNodeFrom(Vector3 playerPosition)
    {
        print(gameObject.name);
        //uneccessary but prevents bugs
        if (_availablePathNodes.Length == 0)
        {
            // With no neighbours the node returns itself.
            return this.gameObject;
        }

        //setup for the loop
        GameObject winner = _availablePathNodes[0];
        // The distance starts at zero, the node measured to itself, so the first hidden neighbour
        // wins; if none is hidden, the first neighbour is returned.
        float furthestDistance = (this.transform.position - this.gameObject.transform.position).magnitude;

        //go through all pathnodes (which are located within line of sight)
        foreach (GameObject pathNode in _availablePathNodes)
        {
            RaycastHit rayHit;
            float currentDistance = (this.gameObject.transform.position - pathNode.transform.position).magnitude;
            //see if the player is hidden from the pathnode
            if (Physics.Raycast(pathNode.transform.position, playerPosition - pathNode.transform.position, out rayHit))
            {
                // The player counts as hidden when the ray from the neighbour toward the player
                // first hits something not tagged Player; a ray that hits nothing leaves the
                // neighbour out.
                if (rayHit.collider.tag != "Player" && currentDistance > furthestDistance)
                {
                    winner = pathNode;
                    furthestDistance = currentDistance;
                }
            }
        }

        //finally return the winner gameObject
        return winner;
    }
}
