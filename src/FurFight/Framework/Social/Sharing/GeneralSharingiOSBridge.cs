/*
 * Declares a sharing type that has only an empty constructor and no state or behaviour.
 */
namespace FurFight.Framework.Social.Sharing
{
    public sealed class GeneralSharingiOSBridge
    {
        public GeneralSharingiOSBridge()
        {
            
        }
    }
}
