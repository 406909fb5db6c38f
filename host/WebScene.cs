using static GameHost.SceneKit;

namespace GameHost
{
    /// <summary>
    /// The web build's first scene, "VK": the VKManager that talks to the page and the game server
    /// and survives the scene loads that follow.
    /// </summary>
    public static class WebScene
    {
        public static void Build()
        {
            UnityEngine.GameObject vk = Obj("[VKManager]", null, "VKManager");
            vk.Add<VKManager>();
            VKPost post = vk.Add<VKPost>();
            for (int i = 0; i < post.levelURL.Length; i++)
            {
                post.levelURL[i] = "photo-1_" + (1000 + i);
            }
        }
    }
}
