// Stand-in for the UnityEngine.SocialPlatforms namespaces: the game imports them and uses no member,
// so each holds one empty type for its using line to resolve.
namespace UnityEngine.SocialPlatforms { public interface ISocialPlatform { } }
namespace UnityEngine.SocialPlatforms.GameCenter { public class GameCenterPlatform { } }
