/*
 * Plain online match description; its name and both sizes are strings.
 */
namespace FurFight.Framework.Data
{
    public sealed class MatchDesc
    {
        public string name;
        public string currentSize;
        public string maxSize;
    }
}
