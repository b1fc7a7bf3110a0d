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
            // The frame the screens are laid out in: its x scale is the width their code scales by (757).
            new GameObject("GameFrame").AddComponent<UIWidget>().transform.localScale = new Vector3(757f, 1136f, 1f);
            HTTP.Instance.LoginURL = server.TrimEnd('/') + "/Server/Webservice/User.asmx";
        }
    }
}
