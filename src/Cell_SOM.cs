/*
 * A tree slot that shows a growing som sprite and harvests it when it is clicked, touched or hit
 * by a trigger or collision. A harvest lowers the player's tree count and adds a basket piece if
 * there is room. It then flies a copy of obj_oneSom along a path toward the basket. On a
 * successful landing it raises Scene_Tree.current_som and pulses the basket fill sprites; on a
 * full basket the copy bounces off and fades. SomTreeMrg calls MakeSom to show the sprite again,
 * and a slot counts as empty while its sprite is inactive.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class Cell_SOM : MonoBehaviour
{
    public UISprite sprite_som;
    /// <summary>
    /// Set when a harvest starts and cleared only in the flight tween's OnComplete, so repeated
    /// clicks during the 2-second flight do nothing.
    /// </summary>
    private bool alreadyClicked;

	// Use this for initialization
	void Awake()
    {
        // Hiding the sprite at wake-up makes the slot count as empty for SomTreeMrg.GetEmptyIndex.
        Utility.SetActive(sprite_som, false);
    }
    void Start()
    {
    }
	
	// Update is called once per frame
	void Update () 
    {
    }
    public void MakeSom()
    {
        // The sprite grows from scale 0 to 1 over 1.5 seconds; ChangeStartValue forces the start
        // at 0 even if the sprite is still at full scale from an earlier growth.
        Tweener tween = sprite_som.transform.DOScale(1.0f, 1.5f);
        tween.ChangeStartValue(0.0f);
        NGUITools.SetActive(sprite_som.gameObject, false);
        NGUITools.SetActive(sprite_som.gameObject, true);
        // Takes the first UISpriteAnimation found on this object or its children.
        UISpriteAnimation anim = GetComponentInChildren<UISpriteAnimation>();
        anim.Play();
    }

    void OnTriggerEnter(Collider coll)
    {
        ClickSom();
    }

    void OnCollisionEnter(Collision collision)
    {
        ClickSom();
    }
    public void ClickSom()
    {
        bool isFullBasket = false;
        // Cleared on every call, even when the checks below return early, so Scene_Tree resumes
        // counting down its growth timer.
        Scene_Tree.Get().isFullTree = false;
        // A hidden sprite means the slot is empty, so there is nothing to harvest.
        if (sprite_som.gameObject.activeSelf == false)
        { return; }
        if (alreadyClicked) return;
        alreadyClicked = true;
        AudioController.Play("se_som_farming");
        // Keeps the tree count from going below zero.
        if (GameManager.Get().tplayer.treeSomCount > 0)
        {
            GameManager.Get().tplayer.treeSomCount--;
        }
        else
        {
            GameManager.Get().tplayer.treeSomCount = 0;
        }
        Utility.SetActive(sprite_som, false);
        // Resets the sprite name so the next growth starts from this frame.
        sprite_som.spriteName = "som1_";
        // The basket is full when its count reaches capacity; for example, with capacity 10 and 10
        // pieces no piece is added, but the flight still plays and ends in the bounce branch.
        if (GameManager.Get().tplayer.BasketSom.Count >= GameManager.Get().tplayer.GetMaxBasketCapacity)
        {
            isFullBasket = true;
        }
        //바스켓에 들어갈 조각을 하나 생성해주고
        if (!isFullBasket)
        {
            OneBasketSom oneSom = new OneBasketSom();
            oneSom.MakeBasketSom(1, OneBasketSom.STATE.WORKING, true);
            GameManager.Get().tplayer.BasketSom.Add(oneSom);
            GameManager.Get().tplayer.totalmadesom++;
        }
        //기존의 som오브젝트는 사라지는데
        Vector3 TargetPosition = Scene_Tree.Get().obj_basket.transform.localPosition + new Vector3(Random.Range(-50, 50), 0, 0); 
        // TargetPosition is the basket's local position shifted by a random integer x offset from
        // -50 to 49, since integer Random.Range excludes its maximum.
        GameObject OneSom = Instantiate(Scene_Tree.Get().obj_oneSom, Vector3.one, Quaternion.identity);    
        // Parenting to this cell and zeroing the local position puts the copy on the cell; setting
        // the parent to the anchor then keeps that world position, so the local position is read
        // in anchor space.
        OneSom.transform.parent = this.transform;
        OneSom.transform.localPosition = Vector3.zero;
        OneSom.transform.parent = Scene_Tree.Get().obj_anchor.transform;
        OneSom.transform.localScale = Vector3.one;
        OneSom.transform.DOScale(Vector3.one, 0.5f).ChangeStartValue(new Vector3(1.1f, 1.1f, 1.1f));
        Vector3 p0 = OneSom.transform.localPosition; //trajectory;
        Vector3 p2 = TargetPosition;
        // The middle point is the midpoint moved left by 10 to 30 and down by 1; for example, p0
        // (0,0,0) and p2 (100,-200,0) with a shift of 20 give p1 (30,-101,0).
        Vector3 p1 = (p0 + p2) * 0.5f - new Vector3(Random.Range(10f, 30f), 0, 0);  // trajectory;
        p1 -= new Vector3(0, 1, 0);
        Vector3[] tList = new Vector3[3] { p0, p1, p2 };
      
        // A linear path through the three points over 2 seconds with InQuint easing starts slowly
        // and speeds up sharply into the basket.
        var someTargetTween = OneSom.transform.DOLocalPath(tList, 2.0f, PathType.Linear).SetEase(Ease.InQuint);
        if (!isFullBasket)
        {
            someTargetTween.OnComplete(() =>
            {   
                alreadyClicked = false;             
                AudioController.Play("se_som_basket_goal"); 
                
                Scene_Tree.Get().current_som++;
                // The float cast avoids integer division; for example, 5 of 10 gives 0.5, so the
                // first and second sprites pulse, and 10 of 10 gives 1, so only the third pulses.
                float Persent = (float)Scene_Tree.Get().current_som / GameManager.Get().tplayer.GetMaxBasketCapacity;
                List<GameObject> sprites = new List<GameObject>();
                if (Persent > 0 && Persent < 1)
                {
                    sprites.Add(Scene_Tree.Get().sprite_som_1st.gameObject);
                }
                if (Persent >= 0.5f && Persent < 1)
                {
                    sprites.Add(Scene_Tree.Get().sprite_som_2nd.gameObject);
                }
                // This is an exact equality check, so a count above capacity pulses no sprite.
                if (Persent == 1)
                {
                    sprites.Add(Scene_Tree.Get().sprite_som_3rd.gameObject);
                }
                foreach (GameObject go in sprites)
                {
                    // Each chosen sprite is scaled from 0.9 back to 1 over 0.5 seconds as a pulse.
                    go.transform.DOScale(Vector3.one, 0.5f).ChangeValues(Vector3.one * 0.9f, Vector3.one);
                }
                // Fades the copy from alpha 1 to 0 over 1 second, then destroys it when the fade
                // finishes.
                TweenAlpha target = TweenAlpha.Begin(OneSom, 1.0f, 1.0f, 0.0f);
                target.from = 1.0f;
                target.to = 0.0f;
                target.AddOnFinished(() =>
                    {
                        Destroy(OneSom);
                    });
            });
        }
        else
        {
            //바스켓에 더이상 넣을 수 없을때는 실패했다고 알려준다
            someTargetTween.OnComplete(() =>
            {
                // The lock is released on arrival at the basket, before the bounce plays.
                alreadyClicked = false; 
                AudioController.Play("se_som_basket_nogoal");
                //우선 일정 각도만큼 튕겨나갔다가 떨어지는 모션으로 넣어볼까
                Vector3 p13 = new Vector3(TargetPosition.x + Random.Range(130f, 180f),TargetPosition.y-120,TargetPosition.z);
                // p15 lies halfway between the basket and the landing point p13 (130 to 180 right,
                // 120 down), raised by 40, which forms the arc; p14 and p16 add a small hop and a
                // slide after landing.
                Vector3 p15 = TargetPosition + (p13 - TargetPosition) * 0.5f + Vector3.up * 40.0f;
                Vector3 p14 = p13 + Vector3.right*5 + Vector3.up*10;
                Vector3 p16 = p13 + Vector3.right * 20;
                Vector3[] tList2 = new Vector3[5] { TargetPosition, p15, p13,p14,p16 };
                //이미지가 Tree뒤로 가서 게임오브젝트를 찾았더니 아무것도없다고 나오는 버그가 있다..
                //아무래도 maskWidget이 가장 처음이어서 그런것같기도 하고.
                //depth중에 6이 Tree 15가 basket이므로 7로 잡아준다.
                OneSom.GetComponent<UIPanel>().depth = 7;
                // A CatmullRom path curves smoothly through all five points in 1 second,
                // constrained to 2D.
                var failTween = OneSom.transform.DOLocalPath(tList2, 1.0f, PathType.CatmullRom, PathMode.TopDown2D).SetEase(Ease.OutSine);
                failTween.OnComplete(() =>
                {
                    TweenAlpha target = TweenAlpha.Begin(OneSom, 1.0f, 1.0f, 0.0f);
                    target.from = 1.0f;
                    target.to = 0.0f;
                    target.AddOnFinished(() =>
                    {
                        Destroy(OneSom);
                    });
                });
            });
        }
    }
}
