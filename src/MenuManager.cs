/*
 * StartGame replaces the current scene by loading the one named GameScene.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour 
{
    public void StartGame()
    {
        Application.LoadLevel("GameScene");
    }
}
