/*
 * Drives the player's som character in the explore scene as a state machine of WAIT, FLYING, DEAD
 * and RESUME, moving it each frame by adding a gravity vector into velocity. LateUpdate drains HP
 * over time while flying, copies HP into the scene's bar and label, and turns touch input into the
 * gravity used on the next frame. OnTriggerEnter2D and the floor check in Update subtract damage,
 * reduced by shop upgrade levels read in Start, and GotDamage gives a short immune window while
 * the character shakes. At zero HP the character either falls and the score board opens, or, when
 * the scene offers a continue, falls, rises again and refills HP. MakeBasketSom must run first;
 * until it sets char_value, Update does nothing.
 */
using UnityEngine;
using DG.Tweening;

public class OneSomExploer : MonoBehaviour
{
    /// <summary>
    /// RESUME is the revive sequence; NONE is never assigned by this class.
    /// </summary>
    public enum ACTION_TYPE 
    { 
        NONE,
        WAIT,
        FLYING,
        DEAD,
        RESUME
    }

    /// <summary>
    /// MakeBasketSom and SetDoubleHP overwrite both HP values from Som_info; the 200 defaults only
    /// hold before that.
    /// </summary>
    [Header("DO NOT TOUCH")] public float MaxHP = 200.0f;
    private float CurrentHP = 200.0f;

    /// <summary>
    /// -1 means no character is loaded; MakeBasketSom sets it to the info's INDEX, which also
    /// becomes the sprite name.
    /// </summary>
    [HideInInspector] public int char_value = -1;

    public Color DamageColor;
    /// <summary>
    /// Per-second movement; FLYING frames add gravity to it (or replace it when gravity points up)
    /// and move the transform by velocity times deltaTime.
    /// </summary>
    private Vector3 velocity = Vector3.zero;
    /// <summary>
    /// True from GotDamage until the shake tween finishes; while true, trigger hits and the floor
    /// check deal no damage.
    /// </summary>
    private bool hasDamage = false;
    public UISprite sprite_char;
    /// <summary>
    /// Rewritten every LateUpdate from touch input: UP_GRAVITY on the frame a touch begins,
    /// negative GRAVITY otherwise.
    /// </summary>
    public Vector3 gravity;

    /// <summary>
    /// Seconds spent in WAIT before switching to FLYING.
    /// </summary>
    private float waitTime = 5.0f;

    /// <summary>
    /// Fractions removed from incoming damage; with 0.2, a 50-damage brick does 50 - (int)10 = 40.
    /// </summary>
    private float reduceBlockDamage = 0;
    private float reducePlaneDamage = 0;
    private float reduceBirdDamage = 0;

    public ACTION_TYPE current_state;

    /// <summary>
    /// Seconds left until LateUpdate drains the next 1 HP.
    /// </summary>
    private float reduceHpTime = 2;

    /// <summary>
    /// Keeps the Som_info from MakeBasketSom so SetDoubleHP and GetSomHP can read its HP later, for
    /// example after a revive.
    /// </summary>
    private Som_info baseInfo = new Som_info();

    // Use this for initialization
    void Start()
    {
        // Each damage type looks up the shop row whose KEY matches and whose LEVEL equals the
        // player's bought level; no matching row leaves that reduction at 0.
        Shop_info block = GameManager.Get().shopInfo.Find((obj) =>
        {
            return obj.KEY == "REDUCEBLOCKDAMAGE" &&
                       obj.LEVEL == GameManager.Get().tplayer.reduceblockdamage;
        });
        
        reduceBlockDamage = block != null ? block.VALUE : 0;

        Shop_info bird = GameManager.Get().shopInfo.Find((obj) =>
        {
            return obj.KEY == "REDUCEBIRDDAMAGE" &&
                       obj.LEVEL == GameManager.Get().tplayer.reducebirddamage;
        });

        reduceBirdDamage = bird != null ? bird.VALUE : 0;

        Shop_info plane = GameManager.Get().shopInfo.Find((obj) =>
        {
            return obj.KEY == "REDUCEPLANEDAMAGE" &&
                       obj.LEVEL == GameManager.Get().tplayer.reduceplanedamage;
        });

        reducePlaneDamage = plane != null ? plane.VALUE : 0;
    }

    /// <summary>
    /// Set once the RESUME fall passes below -100, so later frames skip the fall and only rise.
    /// </summary>
    bool isResume = false;

    // Update is called once per frame
    void Update()
    {
        if (char_value == -1) return;
        if (Scene_Explore.Get().isPauseGame) return;

        // The switch to FLYING comes one frame after waitTime reaches zero, because the decrement
        // sits in the else branch.
        if (waitTime <= 0 && current_state == ACTION_TYPE.WAIT)
        {
            current_state = ACTION_TYPE.FLYING;
        }
        else if (current_state == ACTION_TYPE.WAIT)
        {
            waitTime -= Time.deltaTime;
        }

        // Movement also pauses while the scene's counter label is shown.
        if (current_state == ACTION_TYPE.FLYING && !Scene_Explore.Get().label_counter.gameObject.activeSelf)
        {
            // Below the limit (sprite top edge at or under local y 960) the character moves
            // freely; above it, upward gravity is subtracted from velocity so the rise slows, and
            // downward gravity keeps pulling it down.
            if (this.transform.localPosition.y + sprite_char.height*0.5f <= 960.0f)
            {
                // Upward gravity replaces velocity instead of adding to it, so a tap gives a fixed
                // climb speed while falling keeps speeding up.
                if (gravity.y > 0)
                {
                    velocity = gravity;
                }
                else
                {
                    velocity = velocity + gravity;
                }
                this.transform.position = this.transform.position + (velocity * Time.deltaTime);
            }
            else
            {
                if (gravity.y > 0)
                {
                    velocity = velocity - gravity;
                }
                else if (gravity.y < 0)
                {
                    velocity = velocity + this.gravity;
                }
                this.transform.position = this.transform.position + (velocity * Time.deltaTime);
            }

            // Floor check on the sprite's bottom edge; the position is clamped so the bottom edge
            // sits exactly at local y 0.
            if (this.transform.localPosition.y - sprite_char.height*0.5f <= 0)
            {
                velocity = Vector3.zero;

                // 부딪히면 초기화 위치 시키는 것.
                this.transform.localPosition =
                    new Vector3(this.transform.localPosition.x, sprite_char.height * 0.5f, 0);

                // During the immune window the character only rests on the clamp with zero
                // velocity; otherwise it bounces up at UP_GRAVITY and loses BOTTOM_ATTACK HP.
                if (!hasDamage)
                {
                    velocity = new Vector3(0, Scene_Explore.Get().UP_GRAVITY, 0);

                    CurrentHP -= Constants.GameInfo.BOTTOM_ATTACK;

                    AudioController.Play("se_damage");
                    AudioController.Play("se_som_basket_nogoal");

                   GotDamage();

                    // Same zero-HP handling as in LateUpdate and OnTriggerEnter2D: RESUME if the
                    // scene offers a continue, DEAD otherwise, with the scene script disabled and
                    // gravity switched to falling in both cases.
                    if (CurrentHP <= 0)
                    {
                        AudioController.Play("se_hp_burn");

                        if (Scene_Explore.Get().isResume)
                        {
                            current_state = ACTION_TYPE.RESUME;

                            Scene_Explore.Get().enabled = false;
                            gravity = new Vector3(0, -Scene_Explore.Get().GRAVITY, 0);
                        }
                        else
                        {
                            current_state = ACTION_TYPE.DEAD;

                            Scene_Explore.Get().enabled = false;
                            gravity = new Vector3(0, -Scene_Explore.Get().GRAVITY, 0);
                        }
                    }
                }
            }
        }

        if (current_state == ACTION_TYPE.DEAD)
        {
            // Falls until local y drops below -100, then disables this component so the score
            // board is shown and the sound played only once.
            if (this.transform.localPosition.y > -100)
            {
                velocity = velocity + this.gravity;
                this.transform.position = this.transform.position + (velocity * Time.deltaTime);
            }
            else
            {
                this.enabled = false;
                Scene_Explore.Get().ShowScoreBoard();
                AudioController.Play("se_adventure_result");
            }
        }

        if (current_state == ACTION_TYPE.RESUME)
        {
            // Three phases: fall to -100 as in DEAD, play the continue sound once as isResume
            // turns true, then rise by Vector3.up per second in world units until local y reaches
            // 500.
            if (this.transform.localPosition.y > -100 && !isResume)
            {
                velocity = velocity + this.gravity;
                this.transform.position = this.transform.position + (velocity * Time.deltaTime);
            }
            else
            {
                if(!isResume) AudioController.Play("se_continue");
                isResume = true;

                if (this.transform.localPosition.y < 500 && isResume)
                {
                    this.transform.position = this.transform.position + (Vector3.up * Time.deltaTime);
                }
                else
                {
                    // Calling GotDamage gives the revived character an immune window as it returns
                    // to FLYING; it starts falling with the current gravity, and the scene is
                    // re-enabled with its continue offer used up.
                    GotDamage();

                    current_state = ACTION_TYPE.FLYING;
                    velocity = this.gravity;
                    Scene_Explore.Get().isResume = false;
                    Scene_Explore.Get().enabled = true;

                    if (Scene_Explore.Get().isDoubleHP)
                    {
                        SetDoubleHP(true);
                    }
                    else
                    {
                        SetDoubleHP(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Refills HP to the full value of the character loaded by MakeBasketSom.
    /// </summary>
    public void SetDoubleHP(bool _isBuy)
    {
        CurrentHP = MaxHP = baseInfo.HP;
    }

    /// <summary>
    /// Runs after Update, so the HP bar shows this frame's damage and the gravity picked here moves
    /// the character on the next frame.
    /// </summary>
    public void LateUpdate()
    {
        if (Scene_Explore.Get().isPauseGame) return;

        if (current_state == ACTION_TYPE.FLYING)
        {
            reduceHpTime -= Time.deltaTime;

            // One HP every two seconds, so 200 HP with no other damage lasts 400 seconds of
            // flight.
            if (reduceHpTime <= 0)
            {
                reduceHpTime = 2;
                CurrentHP -= 1;
            }
            
            if (CurrentHP <= 0)
            {
                AudioController.Play("se_hp_burn");
                current_state = Scene_Explore.Get().isResume ? ACTION_TYPE.RESUME : ACTION_TYPE.DEAD;
                Scene_Explore.Get().enabled = false;
                gravity = new Vector3(0, -Scene_Explore.Get().GRAVITY, 0);
            }
        }

        // WAIT and FLYING show current/max cut to whole numbers; DEAD and RESUME show an empty
        // bar.
        if (current_state == ACTION_TYPE.WAIT || current_state == ACTION_TYPE.FLYING)
        {
            Scene_Explore.Get().sprite_hp.fillAmount = CurrentHP / MaxHP;
            Scene_Explore.Get().label_hp.text = string.Format("{0}/{1}", (int)CurrentHP, (int)MaxHP);
        }
        else if (current_state == ACTION_TYPE.DEAD || current_state == ACTION_TYPE.RESUME)
        {
            Scene_Explore.Get().sprite_hp.fillAmount = 0;
            Scene_Explore.Get().label_hp.text = string.Format("0/{0}", (int)MaxHP);
        }

        if (current_state == ACTION_TYPE.DEAD || current_state == ACTION_TYPE.WAIT || current_state == ACTION_TYPE.RESUME) return;
        if (Input.touchCount < 1) return;

        // Only the first touch is read, and only its Began frame gives upward gravity; a held
        // finger falls again from the next frame.
        if (Input.touches[0].phase == TouchPhase.Began)
        {
            gravity = new Vector3(0, Scene_Explore.Get().UP_GRAVITY,0);
        }
        else
        {
            gravity = new Vector3(0, -Scene_Explore.Get().GRAVITY, 0);
        }
    }

    /// <summary>
    /// Looks the character up by ID; an unknown ID changes nothing, so char_value stays -1 and the
    /// character never moves.
    /// </summary>
    public void MakeBasketSom(string _charId)
    {
        Som_info info = GameManager.Get().somInfo.Find((obj) =>
        {
            return obj.ID == _charId;
        });

        if (info == null)
            return;

        char_value = info.INDEX;
        sprite_char.spriteName = char_value.ToString();
        sprite_char.MakePixelPerfect();

        MaxHP = info.HP;
        CurrentHP = info.HP;
        baseInfo = info;
    }

    void OnTriggerEnter2D(Collider2D _coll)
    {
        // During a revive, triggers are ignored entirely, including the zero-HP check below.
        if (current_state == ACTION_TYPE.RESUME) return;

        // Each hit subtracts damage, sets velocity to the current gravity and starts the immune
        // window with GotDamage.
        if (current_state == ACTION_TYPE.FLYING && !hasDamage)
        {
            if (_coll.gameObject.tag == "Brick")
            {
                // 블럭부셨을때
                int damage = _coll.gameObject.GetComponent<Cell_Brick>().damage;
                // The removed part is rounded down, e.g. damage 25 with reduction 0.3 gives 25 -
                // (int)7.5 = 18.
                damage = damage - (int)(damage * reduceBlockDamage);

                CurrentHP -= damage;
                velocity = gravity;

                AudioController.Play("se_damage");
                AudioController.Play("se_som_basket_nogoal");

               GotDamage();
            }

            if (_coll.gameObject.tag == "bottom")
            {
                // 바닥 치면
                velocity = new Vector3(0, Scene_Explore.Get().UP_GRAVITY, 0);
                // Floor hits take BOTTOM_ATTACK with no shop reduction and bounce upward at
                // UP_GRAVITY.
                CurrentHP -= Constants.GameInfo.BOTTOM_ATTACK;

                AudioController.Play("se_damage");
                AudioController.Play("se_som_basket_nogoal");

               GotDamage();
            }

            if (_coll.gameObject.tag == "madbird")
            {
                int damage = _coll.gameObject.GetComponent<Enemy_Object>().damage;
                CurrentHP -= damage - (int)(damage * reduceBirdDamage);
                velocity = gravity;

                AudioController.Play("se_damage");
                AudioController.Play("se_som_basket_nogoal");

               GotDamage();
            }

            if (_coll.gameObject.tag == "paperair")
            {
                int damage = _coll.gameObject.GetComponent<Enemy_Object>().damage;
                CurrentHP -= damage - (int)(damage * reducePlaneDamage);
                velocity = gravity;

                AudioController.Play("se_damage");
                AudioController.Play("se_som_basket_nogoal");

               GotDamage();
            }
        }

        // Runs for any trigger outside RESUME, even while immune, so HP that reached zero
        // elsewhere is also caught here.
        if (CurrentHP <= 0)
        {
            AudioController.Play("se_hp_burn");

            if (Scene_Explore.Get().isResume)
            {
                current_state = ACTION_TYPE.RESUME;

                Scene_Explore.Get().enabled = false;
                gravity = new Vector3(0, -Scene_Explore.Get().GRAVITY, 0);
            }
            else
            {
                current_state = ACTION_TYPE.DEAD;

                Scene_Explore.Get().enabled = false;
                gravity = new Vector3(0, -Scene_Explore.Get().GRAVITY, 0);
            }
        }
    }

    public int GetSomHP()
    {
        return baseInfo.HP;
    }

    public void AddHP(float _hp)
    {
        // Healing stops at MaxHP; a negative value lowers HP with no floor.
        CurrentHP = Mathf.Min(MaxHP, CurrentHP + _hp);
    }

    /// <summary>
    /// Turns on immunity, pulses the colour and shakes the rotation for 1.2 s; when the shake ends
    /// it sets the rotation back to 180 degrees about Y, clears immunity and stops the colour at
    /// white.
    /// </summary>
    void GotDamage()
    {
        hasDamage = true;

        TweenColor tc = TweenColor.Begin(this.gameObject, 1.0f, Color.red);
        // Begin starts a tween toward red, but these lines overwrite it, so the colour ping-pongs
        // between DamageColor and white every 0.3 s.
        tc.from = DamageColor;
        tc.to = Color.white;
        tc.duration = 0.3f;
        tc.style = UITweener.Style.PingPong;

        var t = this.transform.DOShakeRotation(1.2f, 30, 10, 90, true);
        t.OnComplete(() =>
        {
            this.transform.localRotation = Quaternion.Euler(new Vector3(0, 180.0f, 0));
            hasDamage = false;

            tc.enabled = false;
            tc.value = Color.white;
            Utility.RemoveTweens(tc);
        });
    }
}
