/*
 * Moves a lift object between a bottom and a top end. Its place is tracked as status, from 0 at
 * the bottom to 1 at the top. Move only arms motion. FixedUpdate then steps status by speed per
 * second and translates the lift by the same step, so a full trip spans one unit along the lift's
 * own up axis. Reaching an end stops the lift and flips _direction, so each request must ask for
 * the opposite end from the last one.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LiftScript : MonoBehaviour {

    /// <summary>
    /// Settings for the outline drawn while the object is selected; CubeScale is the half-width of
    /// the square drawn at each end.
    /// </summary>
    [System.Serializable]
    public class GizmosSetup {
        public bool visible = true;
        public Color color = Color.yellow;
        public float CubeScale;
        [System.NonSerializedAttribute]
        public Vector3 _bottomGizmo, _upGizmo;
    }
    /// <summary>
    /// The way the next move goes, not whether the lift is moving.
    /// </summary>
    private enum Direction { Up, Down }

    public GameObject lift;
    private Vector3 _bottom, _up;
    public float height = 1.0f, speed = 0.5f;
    /// <summary>
    /// The lift is moved relative to where it is, so its transform matches status only if both
    /// start at the same end.
    /// </summary>
    [Range(0,1)]
    public float status = 0;
    public GizmosSetup gizmosSetup = new GizmosSetup();

    private bool _canMove;
    private Direction _direction;

    /// <summary>
    /// Draws a box between the two gizmo points: four vertical corner edges, then a square of side
    /// 2 × CubeScale around each point.
    /// </summary>
    void OnDrawGizmosSelected() {
        if (gizmosSetup.visible && lift != null) {
            Gizmos.color = gizmosSetup.color;
            Gizmos.DrawLine(gizmosSetup._bottomGizmo + new Vector3(gizmosSetup.CubeScale, 0, gizmosSetup.CubeScale), gizmosSetup._upGizmo + new Vector3(gizmosSetup.CubeScale, 0, gizmosSetup.CubeScale));
            Gizmos.DrawLine(gizmosSetup._bottomGizmo + new Vector3(-gizmosSetup.CubeScale, 0, gizmosSetup.CubeScale), gizmosSetup._upGizmo + new Vector3(-gizmosSetup.CubeScale, 0, gizmosSetup.CubeScale));
            Gizmos.DrawLine(gizmosSetup._bottomGizmo + new Vector3(gizmosSetup.CubeScale, 0, -gizmosSetup.CubeScale), gizmosSetup._upGizmo + new Vector3(gizmosSetup.CubeScale, 0, -gizmosSetup.CubeScale));
            Gizmos.DrawLine(gizmosSetup._bottomGizmo + new Vector3(-gizmosSetup.CubeScale, 0, -gizmosSetup.CubeScale), gizmosSetup._upGizmo + new Vector3(-gizmosSetup.CubeScale, 0, -gizmosSetup.CubeScale));

            Gizmos.DrawLine(gizmosSetup._bottomGizmo + new Vector3(gizmosSetup.CubeScale, 0, gizmosSetup.CubeScale), gizmosSetup._bottomGizmo + new Vector3(-gizmosSetup.CubeScale, 0, gizmosSetup.CubeScale));
            Gizmos.DrawLine(gizmosSetup._bottomGizmo + new Vector3(-gizmosSetup.CubeScale, 0, gizmosSetup.CubeScale), gizmosSetup._bottomGizmo + new Vector3(-gizmosSetup.CubeScale, 0, -gizmosSetup.CubeScale));
            Gizmos.DrawLine(gizmosSetup._bottomGizmo + new Vector3(-gizmosSetup.CubeScale, 0, -gizmosSetup.CubeScale), gizmosSetup._bottomGizmo + new Vector3(gizmosSetup.CubeScale, 0, -gizmosSetup.CubeScale));
            Gizmos.DrawLine(gizmosSetup._bottomGizmo + new Vector3(gizmosSetup.CubeScale, 0, -gizmosSetup.CubeScale), gizmosSetup._bottomGizmo + new Vector3(gizmosSetup.CubeScale, 0, gizmosSetup.CubeScale));

            Gizmos.DrawLine(gizmosSetup._upGizmo + new Vector3(gizmosSetup.CubeScale, 0, gizmosSetup.CubeScale), gizmosSetup._upGizmo + new Vector3(-gizmosSetup.CubeScale, 0, gizmosSetup.CubeScale));
            Gizmos.DrawLine(gizmosSetup._upGizmo + new Vector3(-gizmosSetup.CubeScale, 0, gizmosSetup.CubeScale), gizmosSetup._upGizmo + new Vector3(-gizmosSetup.CubeScale, 0, -gizmosSetup.CubeScale));
            Gizmos.DrawLine(gizmosSetup._upGizmo + new Vector3(-gizmosSetup.CubeScale, 0, -gizmosSetup.CubeScale), gizmosSetup._upGizmo + new Vector3(gizmosSetup.CubeScale, 0, -gizmosSetup.CubeScale));
            Gizmos.DrawLine(gizmosSetup._upGizmo + new Vector3(gizmosSetup.CubeScale, 0, -gizmosSetup.CubeScale), gizmosSetup._upGizmo + new Vector3(gizmosSetup.CubeScale, 0, gizmosSetup.CubeScale));

        }
    }

    void Update() {

    }

    /// <summary>
    /// At the bottom (direction Up) only upper = true starts it, and at the top only upper = false
    /// does. A matching request during motion just keeps it going, and an opposite one is ignored.
    /// </summary>
    public void Move(bool upper) {
        if (upper && _direction == Direction.Up || !upper && _direction == Direction.Down) {
            _canMove = true;
        }
    }

    void LiftMovement() {
        // Signed step in status units. For example, speed 0.5 with a 0.02 s fixed step gives +0.01
        // going up.
        float howFar = Time.deltaTime * speed * (_direction == Direction.Up ? 1 : -1);

        status += howFar;

        // The overshoot past an end is trimmed from the step; howFar carries the direction's sign.
        if (status <= 0) {
            howFar -= status;
            status = 0;
            _canMove = false;
            _direction = Direction.Up;
        }
        // Example: status 0.995 going up by 0.01 becomes 1.005, so the step is cut to 0.005, the
        // lift stops exactly at the top and direction turns to Down.
        if (status >= 1) {
            howFar -= status - 1;
            status = 1;
            _canMove = false;
            _direction = Direction.Down;
        }

        // Uses the trimmed step, so the lift's movement stays in line with status.
        lift.transform.Translate(Vector3.up * howFar);
    }

    void FixedUpdate() {
        if (_canMove) {
            LiftMovement();
        }

        // Keeps direction right whenever status sits exactly at an end, for instance when it is
        // set there in the inspector; between the ends the last direction stays.
        if (status == 0){
            _direction = Direction.Up;
        } else if (status == 1){
            _direction = Direction.Down;
        }

    }
}
