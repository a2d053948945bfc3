/// <summary>
/// How AgentLinkMover crosses an off-mesh link; Teleport is matched by no branch there, so the
/// link is completed at once with no animated move.
/// </summary>
public enum OffMeshLinkMoveMethod
{
    Teleport,
    NormalSpeed,
    Parabola,
    Curve
}
