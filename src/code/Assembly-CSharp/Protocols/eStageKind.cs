/*
 * Stage kinds starting at one: StageKindNormal is one and StageKindGroupWar is two.
 */
namespace Protocols
{
    public enum eStageKind
    {
        StageKindNormal = 1,
        StageKindGroupWar
    }
}
