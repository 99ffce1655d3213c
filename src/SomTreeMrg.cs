/*
 * Manages the tree's Cell_SOM slots and branch objects. On Start it regrows the treeSomCount
 * pieces without counting them again, then grows Scene_Tree.otherscenemade new pieces that are
 * counted. AddSom fills the first empty slot within Scene_Tree.som_amount, or flags the tree as
 * full when none is free. CheckTreeBranch shows the branches for a tree level.
 */
using UnityEngine;

public class SomTreeMrg : MonoBehaviour
{
    public Cell_SOM[] cellSoms;
    public GameObject[] branch = new GameObject[11];
	// Use this for initialization
	void Start()
    {
        CheckSomGrowUp();
    }

    //1. 처음 화면이 열리면, 기존에 가지고 있던 갯수만큼 자라있다.
    private void CheckSomGrowUp()
    {
        //이전에 만들어져 있는 갯수만큼을 한번에 추가.
        for (int i = 0, amount = GameManager.Get().tplayer.treeSomCount; i < amount; i++)
        {
            AddSom(false);
        }

        // Each catch-up piece raises treeSomCount through AddSom(true).
        for (int i = 0; i < Scene_Tree.Get().otherscenemade; i++)
        {
            AddSom(true);
        }
    }

    public void AddSom(bool _isAdd = true)
    {
        int index = GetEmptyIndex();
        if (index == -1)
        {
            // With no free slot the tree is flagged full and the count is left unchanged.
            Scene_Tree.Get().isFullTree = true;
            return;
        }
        //만들어야되기 때문에 true
        if (_isAdd == true)
        { GameManager.Get().tplayer.treeSomCount++; }

        cellSoms[index].MakeSom();
    }
   

    private int GetEmptyIndex()
    {
        // The search is bounded by both the array length and som_amount, so slots beyond the
        // level's slot count stay unused.
        for (int i = 0; i < cellSoms.Length && i < Scene_Tree.Get().som_amount; i++)
        {
            if (cellSoms[i].sprite_som.isActiveAndEnabled == false)
            { return i; }
        }

        return -1;
    }
    /// <summary>
    /// 나무의 레벨에 따라 보여지는 나뭇가지를 지정한다..
    /// </summary>
    /// <param name="_branch"></param>
    public void CheckTreeBranch(int _branch)
    {
        // Levels 1 and 2 each show only their own branch, and level 3 and above show branches 2
        // and 3; for example, level 6 shows branches 2 through 5.
        branch[0].SetActive(_branch == 1);
        branch[1].SetActive(_branch == 2);
        branch[2].SetActive(_branch >= 3);
        branch[3].SetActive(_branch >= 3);
        branch[4].SetActive(_branch >= 5);
        branch[5].SetActive(_branch >= 6);
        branch[6].SetActive(_branch >= 7);
        branch[7].SetActive(_branch >= 8);
        branch[8].SetActive(_branch >= 9);
        branch[9].SetActive(_branch >= 10);
        branch[10].SetActive(_branch >= 11);
    }
}
