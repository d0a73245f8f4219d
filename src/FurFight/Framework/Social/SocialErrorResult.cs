/*
 * Carries one reason string, set at construction; its private setter keeps outside code from
 * changing it.
 */
namespace FurFight.Framework.Social
{
    public sealed class SocialErrorResult
    {
        public SocialErrorResult(string reason)
        {
            this.Reason = reason;  
        }

        public string Reason { get; private set; }
    }
}
