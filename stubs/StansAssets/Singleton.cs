// Stand-in for Stan's Assets' SA.Common.Pattern.Singleton: one instance per type, made when asked for.
namespace SA.Common.Pattern
{
    public static class Singleton<T> where T : new()
    {
        static T instance;
        public static T Instance { get { if (instance == null) instance = new T(); return instance; } }
    }
}
