/*
 * Keeps one pool of pre-built objects for each item kind (coin, leaf, heart, brick, bird, plane,
 * som), so spawning code can reuse them instead of instantiating each time. Start fills the pools
 * from the prefab fields. PopObject hands out the first pooled object and activates it, building
 * one more first when that pool is empty. PushObject hides an object, puts it back under this
 * manager, resets its movement and trigger flags and appends it to the pool the caller names. The
 * pool is chosen only from the TYPE argument, so callers must push with the same TYPE they popped
 * with.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPoolMrg : MonoBehaviour
{
    /// <summary>
    /// Selects the pool and prefab; NONE matches no prefab and no pool in any method below.
    /// </summary>
    public enum TYPE
    { 
        NONE,
        COIN,
        LEAF,
        HEART,
        BRICK,
        BIRD,
        PLANE,
        SOM
    }

    /// <summary>
    /// An object leaves its list while PopObject has handed it out and returns when PushObject
    /// appends it.
    /// </summary>
    List<GameObject> coinPool = new List<GameObject>();
    List<GameObject> leafPool = new List<GameObject>();
    List<GameObject> heartPool = new List<GameObject>();
    List<GameObject> brickPool = new List<GameObject>();
    List<GameObject> birdPool = new List<GameObject>();
    List<GameObject> planePool = new List<GameObject>();
    List<GameObject> somPool = new List<GameObject>();

    /// <summary>
    /// Prefabs cloned by CreatObject, one per TYPE; the tag each clone gets is fixed per type in
    /// CreatObject, not read from the prefab.
    /// </summary>
    public GameObject obj_coin;
    public GameObject obj_leaf;
    public GameObject obj_heart;
    public GameObject obj_brick;
    public GameObject obj_madbird;
    public GameObject obj_paperplane;
    public GameObject obj_som;

    /// <summary>
    /// Initial sizes are 20 coins, 10 hearts, 10 leaves, 10 bricks and 3 each of birds, planes and
    /// soms; after this, PopObject adds objects only one at a time when a pool runs dry.
    /// </summary>
    void Start()
    {
        CreatObject(TYPE.COIN,20);
        CreatObject(TYPE.HEART,10);
        CreatObject(TYPE.LEAF,10);
        CreatObject(TYPE.BRICK,10);
        CreatObject(TYPE.BIRD,3);
        CreatObject(TYPE.PLANE,3);
        CreatObject(TYPE.SOM,3);
    }

    /// <summary>
    /// Clones the prefab for _type _max times, each parented under this transform at the local
    /// origin with unit scale, tagged, with its movement stopped and collider set as a trigger,
    /// then added to the matching pool. With the default _max of 1 it builds exactly one.
    /// </summary>
    void CreatObject(TYPE _type, int _max=1)
    {
        GameObject objOrg = null;
        string tag = null;
        
        if (_type == TYPE.COIN) {
            objOrg = obj_coin;
            tag = "Coin";
        } else if (_type == TYPE.HEART) {
            objOrg = obj_heart;
            tag = "Heart";
        } else if (_type == TYPE.LEAF) {
            objOrg = obj_leaf;
            tag = "Leaf";
        } else if (_type == TYPE.BRICK) {
            objOrg = obj_brick;
            tag = "Brick";
        } else if (_type == TYPE.BIRD) {
            objOrg = obj_madbird;
            tag = "madbird";
        } else if (_type == TYPE.PLANE) {
            objOrg = obj_paperplane;
            tag = "paperair";
        } else if (_type == TYPE.SOM) {
            objOrg = obj_som;
            tag = "bonus_som";
        }

        for (int i=0; i<_max; i++) {
            GameObject obj = GameObject.Instantiate(objOrg, Vector3.zero, Quaternion.identity);
            // Reparenting first makes the following localScale and localPosition relative to the
            // manager, so every pooled object starts at the manager's origin.
            obj.transform.parent = this.transform;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;
            obj.tag = tag;

            // Bricks keep the sprite and Cell_Brick on a child; birds and planes use Enemy_Object
            // with a circle or polygon collider; every other type (COIN, LEAF, HEART, SOM) takes
            // the Cell_Bonus branch with a circle collider.
            if (_type == TYPE.BRICK) {
                UISprite sprite = obj.GetComponentInChildren<UISprite>();
                sprite.MakePixelPerfect();
                sprite.type = UIBasicSprite.Type.Tiled;
                sprite.GetComponent<Cell_Brick>().isMove = false;
            } else if (_type == TYPE.BIRD) {
                obj.GetComponent<Enemy_Object>().isMove = false;
                obj.GetComponent<CircleCollider2D>().isTrigger = true;
            } else if (_type == TYPE.PLANE) {
                obj.GetComponent<Enemy_Object>().isMove = false;
                obj.GetComponent<PolygonCollider2D>().isTrigger = true;
            } else {
                obj.GetComponent<Cell_Bonus>().isMove = false;
                obj.GetComponent<CircleCollider2D>().isTrigger = true;
            }

            if (_type == TYPE.COIN) coinPool.Add(obj);
            else if (_type == TYPE.HEART) heartPool.Add(obj);
            else if (_type == TYPE.LEAF) leafPool.Add(obj);
            else if (_type == TYPE.BRICK) brickPool.Add(obj);
            else if (_type == TYPE.BIRD) birdPool.Add(obj);
            else if (_type == TYPE.PLANE) planePool.Add(obj);
            else if (_type == TYPE.SOM) somPool.Add(obj);
        }
    }

    /// <summary>
    /// Takes from the front of the list while PushObject appends to the back, so objects are reused
    /// first-in, first-out. An empty pool gets exactly one new object first, so the index-0 read
    /// always finds an item.
    /// </summary>
    public GameObject PopObject(TYPE _type)
    {
        if (coinPool.Count <= 0 && _type == TYPE.COIN) CreatObject(TYPE.COIN);
        if (leafPool.Count <= 0 && _type == TYPE.LEAF) CreatObject(TYPE.LEAF);
        if (heartPool.Count <= 0 && _type == TYPE.HEART) CreatObject(TYPE.HEART);
        if (brickPool.Count <= 0 && _type == TYPE.BRICK) CreatObject(TYPE.BRICK);
        if (birdPool.Count <= 0 && _type == TYPE.BIRD) CreatObject(TYPE.BIRD);
        if (planePool.Count <= 0 && _type == TYPE.PLANE) CreatObject(TYPE.PLANE);
        if (somPool.Count <= 0 && _type == TYPE.SOM) CreatObject(TYPE.SOM);
        
        GameObject obj = null;
        if (_type == TYPE.COIN) {
            obj = coinPool[0];
            coinPool.RemoveAt(0);
        } else if (_type == TYPE.HEART) {
            obj = heartPool[0];
            heartPool.RemoveAt(0);
        } else if (_type == TYPE.LEAF) {
            obj = leafPool[0];
            leafPool.RemoveAt(0);
        } else if (_type == TYPE.BRICK) {
            obj = brickPool[0];
            brickPool.RemoveAt(0);
        } else if (_type == TYPE.BIRD) {
            obj = birdPool[0];
            birdPool.RemoveAt(0);
        } else if (_type == TYPE.PLANE) {
            obj = planePool[0];
            planePool.RemoveAt(0);
        } else if (_type == TYPE.SOM) {
            obj = somPool[0];
            somPool.RemoveAt(0);
        }

        // PushObject deactivates returned objects, so this is where a reused object becomes
        // visible again.
        obj.SetActive(true);
   
        return obj;
    }

    /// <summary>
    /// Reverses PopObject: hides the object, moves it back under the manager at the local origin
    /// and stops its movement before re-adding it. Nothing checks whether the object is already
    /// pooled, so pushing it twice puts it in the list twice.
    /// </summary>
    public void PushObject(GameObject _obj, TYPE _type)
    {
        _obj.SetActive(false);
		_obj.transform.parent = this.transform;
		_obj.transform.localPosition = Vector3.zero;
        
        if (_type == TYPE.BRICK) {
            // The true argument lets the search reach the sprite although the object was just
            // deactivated.
            UISprite sprite = _obj.GetComponentInChildren<UISprite>(true);
            sprite.MakePixelPerfect();
            sprite.type = UIBasicSprite.Type.Tiled;
            sprite.GetComponent<Cell_Brick>().isMove = false;
        } else if (_type == TYPE.BIRD) {
            _obj.GetComponent<Enemy_Object>().isMove = false;
            _obj.GetComponent<CircleCollider2D>().isTrigger = true;
        } else if (_type == TYPE.PLANE) {
            _obj.GetComponent<Enemy_Object>().isMove = false;
            _obj.GetComponent<PolygonCollider2D>().isTrigger = true;
        } else {
            _obj.GetComponent<Cell_Bonus>().isMove = false;
            _obj.GetComponent<CircleCollider2D>().isTrigger = true;
        }

        if (_type == TYPE.COIN) coinPool.Add(_obj);
        else if (_type == TYPE.HEART) heartPool.Add(_obj);
        else if (_type == TYPE.LEAF) leafPool.Add(_obj);
        else if (_type == TYPE.BRICK) brickPool.Add(_obj);
        else if (_type == TYPE.BIRD) birdPool.Add(_obj);
        else if (_type == TYPE.PLANE) planePool.Add(_obj);
        else if (_type == TYPE.SOM) somPool.Add(_obj);
    }
}
