/*
 * Slides the pause popup with one-second DOTween moves, either in to its local origin or 1200
 * units up to hide it. QuitGame starts the exit slide and immediately shows the explore
 * scoreboard.
 */
using UnityEngine;

using DG.Tweening;
public class Popup_Pause : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}

    public void ShowPopupPause()
    {
        var myTweener = transform.DOLocalMove(Vector3.zero, 1f);
        myTweener.ChangeEndValue(Vector3.zero);
    }
    public void ClosePopupPause()
    {
        var myTweener = transform.DOLocalMove(new Vector3(0f, 1200f, 0f), 1f);
        myTweener.ChangeEndValue(new Vector3(0f, 1200f, 0f));
    }

    public void QuitGame()
    {
        ClosePopupPause();

        Scene_Explore.Get().ShowScoreBoard();
    }
}
