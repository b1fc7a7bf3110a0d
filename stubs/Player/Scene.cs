/*
 * Stand-in for the host: what the game's scene holds, and nothing more.
 */
using UnityEngine;

namespace Player
{
    public static class Scene
    {
        // The game's own objects start from here; the login server is a setting, never the host
        // the code names.
        public static void Build(string server)
        {
            new GameObject("GameManager").AddComponent<GameManager>();
            new GameObject("GameFrame").AddComponent<UIWidget>();
            HTTP.Instance.LoginURL = server.TrimEnd('/') + "/Server/Webservice/User.asmx";
        }
    }
}
