/*
 * Drives the player every frame. It picks a speed from the egg and ground state, moves on key
 * input, picks up or sets down the egg, and counts down lockout timers; input and timers pause
 * while the map turns. Collision callbacks track whether the egg is in reach, press switches, kill
 * the player on needles and finish the stage. The static isMovable and life values persist across
 * scene reloads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Static and shared with MapRotater and the death coroutine; while it is false, Move does
    /// nothing and needle contact cannot start another death.
    /// </summary>
    public static bool isMovable = true;

    //プレイヤー残機
    public static int life = 5;

    //プレイヤーの剛体
    private Rigidbody2D rb2d;

    //プレイヤーの卵を持ってない且つ飛んでないときの速さ
    private static Vector2 notEggnotJumpSpeed = new Vector2(0.048f, 0.064f);
    //プレイヤーの卵を持っている且つ飛んでないときの速さ
    private static Vector2 EggnotJumpSpeed = new Vector2(0.036f, 0.064f);
    //プレイヤーの卵を持ってない且つ空中にいる時の速さ
    private static Vector2 notEggJumpSpeed = new Vector2(0.032f, 0.064f);
    //プレイヤーの卵を持っている且つ空中にいる時の速さ
    private static Vector2 EggJumpSpeed = new Vector2(0.024f, 0.064f);
    /// <summary>
    /// Per-frame displacement in world units, added straight to the position rather than used as a
    /// velocity; only x is read here.
    /// </summary>
    public Vector2 speed;

    /// <summary>
    /// Applied once per jump: 310 empty-handed and 215 while carrying the egg.
    /// </summary>
    public float jumpForce;

    public GameObject foot;

    public GameObject egg;
    //卵が元々いた場所を覚えておく
    private Transform nowEggParent;
    /// <summary>
    /// GroundDetection reads this flag so a carried egg does not count as ground, and the goal only
    /// advances while it is set.
    /// </summary>
    public bool isHavingEgg;

    /// <summary>
    /// True while touching the egg; pickup requires it.
    /// </summary>
    public bool isEgg;

    public GameObject rotater;

    //SEを格納
    private AudioSource audio;
    public AudioClip se_jump;
    public AudioClip se_switch;
    public AudioClip se_toge;
    public AudioClip se_egg;
    public AudioClip se_clear;

    //移動アニメ用
    float animeCount;
    public Sprite[] moveSprite;
    private SpriteRenderer sp;

    //死亡エフェクト
    public GameObject deadParticle;

    //ジャンプ後の硬直時間
    public int jump_timer;
    //卵の持ち替えなどの後の硬直時間
    public int egg_timer;
    //スイッチの後の硬直時間
    public int switch_timer;

    public GameObject map;

    void Start()
    {
        sp = GetComponent<SpriteRenderer>();
        audio = GetComponent<AudioSource>();
        isHavingEgg = false;
        // Found by name, so the scene needs objects named MapRotater and Map.
        rotater = GameObject.Find("MapRotater");
        map = GameObject.Find("Map");
        rb2d= GetComponent<Rigidbody2D>();
        speed = notEggnotJumpSpeed;
        jumpForce = 310f;
    }

    // Update is called once per frame
    void Update()
    {
        
        if (foot.GetComponent<GroundDetection>().isNotJump)
        {
            // The sprite index comes from walking time: with 4 sprites, 0.35 s of walking gives
            // (int)3.5 % 4 = 3. The walk frame only updates while grounded.
            sp.sprite = moveSprite[(int)(animeCount * 10) % moveSprite.Length];
        }
        
        // Runs before Move so that this frame's step uses the current ground and egg state.
        SpeedController();

        //回転中は動けない
        if (!rotater.GetComponent<MapRotater>().isRotating)
        {
            // PutEgg runs before GetEgg, and the 30-frame egg_timer it sets stops the same z press
            // from picking the egg straight back up.
            Move();
            PutEgg();
            GetEgg();

            //硬直時間を減らしていく
            if (jump_timer > 0)
            {
                jump_timer--;
            }
            if(egg_timer > 0)
            {
                egg_timer--;
            }
            if(switch_timer > 0)
            {
                switch_timer--;
            }
        }
    }

    //前後移動とジャンプ
    private void Move()
    {
        if (!isMovable)
        {
            return;
        }

        Vector2 pos = transform.position;

        if (Input.GetKey("left"))
        {
            // Moving the transform per frame makes speed depend on frame rate: 0.048 per frame at
            // 60 fps is 2.88 units per second.
            pos.x -= speed.x;
            animeCount += Time.deltaTime;
        }
        else if (Input.GetKey("right"))
        {
            pos.x += speed.x;
            animeCount += Time.deltaTime;
        }

        // A jump needs the foot sensor on the ground and an expired jump lockout.
        if (Input.GetKeyDown("space") && foot.GetComponent<GroundDetection>().isNotJump && jump_timer <= 0)
        {
            //空中で地面に着くまで硬直時間
            if (egg.GetComponent<EggController>().isNothaved)
            {
                //卵がないとき
                jump_timer = 40;
            }
            else
            {
                //たまごがあるとき
                jump_timer = 30;
            }
            rb2d.AddForce(Vector2.up * jumpForce);
            //着地してないってことにする
            foot.GetComponent<GroundDetection>().isNotJump = false;
            PlaySE(se_jump);
        }

        transform.position = pos;
    }

    //プレイヤーがたまごを持つ
    private void GetEgg()
    {
        // Pickup needs a free egg within reach and no recent egg action.
        if (Input.GetKeyDown("z") && egg.GetComponent<EggController>().isNothaved && isEgg && egg_timer <= 0)
        {
            PlaySE(se_egg);

            isHavingEgg = true;

            //卵が元々何を親としていたのかを保存
            nowEggParent = egg.transform.parent;

            //子どもにしてしまう
            egg.transform.parent = gameObject.transform;

            // Clearing this makes EggController pin the egg one chip above the player every frame.
            egg.GetComponent<EggController>().isNothaved = false;

            //たまごなくても落ちないようにする
            egg.transform.position = new Vector2(transform.position.x, transform.position.y + MapStatus.MAPCHIP_SIZE);

            //たまご持ってるときはジャンプ力
            jumpForce = 215;

            //当たり判定拡張
            gameObject.GetComponent<BoxCollider2D>().size = new Vector2(gameObject.GetComponent<BoxCollider2D>().size.x,
                gameObject.GetComponent<BoxCollider2D>().size.y + MapStatus.MAPCHIP_SIZE);
            // The collider grows one chip upward to cover the egg: height +0.64 and offset +0.32,
            // which keeps the bottom edge in place.
            gameObject.GetComponent<BoxCollider2D>().offset = new Vector2(gameObject.GetComponent<BoxCollider2D>().offset.x,
                gameObject.GetComponent<BoxCollider2D>().offset.y + MapStatus.MAPCHIP_SIZE / 2);

            // Disabled so the egg's own box does not collide with the player's enlarged box.
            egg.GetComponent<BoxCollider2D>().enabled = false;

            egg_timer = 30;
        }
    }

    //プレイヤーがたまごを降ろす
    private void PutEgg()
    {
        // Putting the egg down needs the player on the ground with no recent egg, switch or jump
        // action.
        if (Input.GetKeyDown("z") && !egg.GetComponent<EggController>().isNothaved && egg_timer <= 0 && foot.GetComponent<GroundDetection>().isNotJump && switch_timer <= 0 && jump_timer <= 0)
        {
            PlaySE(se_egg);

            isHavingEgg = false;

            //保存しておいた親子関係を復元
            egg.transform.parent = nowEggParent;

            //卵がないときに挟まらないように位置調整
            gameObject.transform.position = new Vector2(gameObject.transform.position.x, gameObject.transform.position.y + 0.72f);

            egg.GetComponent<EggController>().isNothaved = true;

            //たまごレイヤーの高さ調整
            egg.transform.position = new Vector2(gameObject.transform.position.x, gameObject.transform.position.y - 0.72f);

            //跳躍力調整
            jumpForce = 310;

            //当たり判定を戻す
            gameObject.GetComponent<BoxCollider2D>().size = new Vector2(gameObject.GetComponent<BoxCollider2D>().size.x,
                gameObject.GetComponent<BoxCollider2D>().size.y - MapStatus.MAPCHIP_SIZE);
            // Reverses the pickup growth exactly, restoring the original height and offset.
            gameObject.GetComponent<BoxCollider2D>().offset = new Vector2(gameObject.GetComponent<BoxCollider2D>().offset.x,
                gameObject.GetComponent<BoxCollider2D>().offset.y - MapStatus.MAPCHIP_SIZE / 2);
            egg.GetComponent<BoxCollider2D>().enabled = true;

            egg_timer = 30;
        }
    }

    //プレイヤーの手の届くところに卵にあればtrue
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Cleared again in OnCollisionExit2D when contact ends.
        if (collision.gameObject.tag == "Egg")
        {
            isEgg = true;
        }

        // The clear sound plays once as goal contact starts, with or without the egg.
        if (collision.gameObject.tag == "Goal") PlaySE(se_clear);
    }

    //プレイヤーがスイッチや針に当たったとき
    private void OnCollisionStay2D(Collision2D collision)
    {
        //針に当たると死ぬ
        if (collision.gameObject.tag == "Needle" && isMovable)
        {
            // isMovable goes false at once inside the coroutine, so staying on the needle does not
            // start the coroutine again.
            StartCoroutine(DeadCoroutine());
        }

        //スイッチに当たってzを押すとスイッチ
        if (collision.gameObject.tag == "Switch" && Input.GetKeyDown(KeyCode.Z) && switch_timer <= 0 )
        {
            PlaySE(se_switch);
            collision.gameObject.GetComponent<GravitySwitch>().SwitchGravity();
            // At 60 fps this blocks another switch press for about one second.
            switch_timer = 60;
        }

        //ゴールにたまごを持って到達すると次ステージ
        if (collision.gameObject.tag == "Goal")
        {
            // The stage only advances when carrying the egg.
            if( isHavingEgg ) collision.gameObject.GetComponent<Goal>().OnGoal();
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Egg")
        {
            isEgg = false;
        }
    }

    private void SpeedController()
    {
        // Four speeds result: for example, 0.048 grounded without the egg and 0.024 airborne with
        // it.
        if (egg.GetComponent<EggController>().isNothaved)
        {
            if (foot.GetComponent<GroundDetection>().isNotJump)
            {
                speed = notEggnotJumpSpeed;
            }
            else
            {
                speed = notEggJumpSpeed;
            }
        }
        else
        {
            if (foot.GetComponent<GroundDetection>().isNotJump)
            {
                speed = EggnotJumpSpeed;
            }
            else
            {
                speed = EggJumpSpeed;
            }
        }
    }

    private void PlaySE(AudioClip se)
    {
        // A single source plays every effect, so a new sound cuts off the one currently playing.
        audio.clip = se;
        audio.Play();
         
    }

    IEnumerator DeadCoroutine()
    {
        isMovable = false;
        PlaySE(se_toge);

        // Alpha 0 hides the player while the particle, parented to it, plays.
        sp.color = new Color(1f, 1f, 1f,0f);

        Instantiate(deadParticle,this.transform);

        yield return new WaitForSeconds(1);

        life--;
        // Restored before reloading because the static value would otherwise stay false in the new
        // scene; stageNum is unchanged, so the same stage reloads.
        isMovable = true;
        SceneManager.LoadScene("main");
    }
}
