// Stand-in for the waypoint-mover asset: enabling splineMove starts a walk along a path there; here nothing moves.
namespace SWS
{
    public class splineMove : UnityEngine.MonoBehaviour { }
}
