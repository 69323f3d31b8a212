/*
 * Challenge states: None, Challenging, ChallengeSucceeded, ChallengeFailed, numbered zero to
 * three.
 */
namespace Protocols
{
    public enum ChallengeState
    {
        None,
        Challenging,
        ChallengeSucceeded,
        ChallengeFailed
    }
}
