/*
 * Lobby scene that publishes itself as Instance on Awake. When enabled it starts the lobby music,
 * becomes JScene.Current through base.OnEnable and shows its lobby window; when disabled it hides
 * the window.
 */
using UnityEngine;
using Zensator;

namespace Zensator.DinoPhysics
{
    public class DpScene_Lobby : JScene
    {
        public GameObject Window_Lobby;

        public static DpScene_Lobby Instance;

        public void Awake()
        {
            Instance = this;
        }

        public override void OnEnable()
        {
            JSoundManager.Instance.PlayBGM(DpBase.Sound_LobbyBGM);

            base.OnEnable();
            Window_Lobby.SetActive(true);
        }

        public override void OnDisable()
        {
            Window_Lobby.SetActive(false);

            base.OnDisable();
        }

    }
}
