/*
 * Drives one fired arrow: while it flies it turns along its velocity, and when it stops it reports
 * back to the DrawBow script found on the "bow" object. A trigger with a "powerup" object applies
 * a bonus picked by DrawBow.m_selectedPowerup. A collision with "ground" or "target" freezes the
 * arrow, parents it to what it hit, updates streak counters in SaveGame and PlayerPrefs and
 * schedules DestroyArrow. On a target, points come from the vertical distance to the target
 * centre, scaled by a step counter and by DrawBow's score multiplier and arrow colour. The step
 * counter and the running score are static, so they carry over from one arrow instance to the
 * next.
 */
using UnityEngine;
using GooglePlayGames;

public class ArrowHit : MonoBehaviour
{

    /// <summary>
    /// Prefab templates: their TweenPosition and UILabel are edited in place before each
    /// Instantiate, so each clone copies the values set just before it.
    /// </summary>
    public GameObject pointsPrefab;
    public GameObject powerupPrefab;
    /// <summary>
    /// Shared by all arrows; goes up by one on each target hit, is capped at 19 and scales the
    /// points. ResetStep sets it back to 0.
    /// </summary>
    static int m_s_step = 1;
    public Sprite[] arrowSprites;
    bool m_isArrowReleased;
    GameObject m_pointsObject;
    GameObject m_powerupObject;
    TweenPosition m_tweenPositionScript;
    DrawBow m_drawBowScript;
    public ParticleSystem splashParticles;
    ButtonClick m_buttonClickScript;
    public UILabel m_totalPointsLabel;
    private Vector3 m_arrowNextPosition;
    /// <summary>
    /// Base points of the ring hit; overwritten on every target hit and then scaled in place.
    /// </summary>
    int m_value = 10;
    /// <summary>
    /// Shared running score; each arrow reseeds it from DrawBow.m_totalscore in Awake and writes it
    /// back after each change.
    /// </summary>
    static int m_s_points;
    bool _ArrowOnGround;
    /// <summary>
    /// m_worldToGuiRatio turns world coordinates into GUI units by taking 360 over the world y of
    /// the top screen edge.
    /// </summary>
    private float m_rotZ, m_distance, m_worldToGuiRatio;

    bool _ArrowHit = false;
    Rigidbody2D _Rigidbody;

    void Awake()
    {
        m_drawBowScript = GameObject.Find("bow").GetComponent<DrawBow>();
        m_buttonClickScript = GameObject.Find("ButtonClick").GetComponent<ButtonClick>();

        m_totalPointsLabel = GameObject.Find("totalPoints").GetComponent<UILabel>();

        // Seeding here lets the total carry on from the score DrawBow already holds.
        m_s_points = m_drawBowScript.m_totalscore;

        _Rigidbody = gameObject.GetComponent<Rigidbody2D>();

        // TARGETS_REVENGE mode hides the running total label.
        if (m_buttonClickScript.GameMode == ButtonClick.GameModeTypes.TARGETS_REVENGE)
            m_totalPointsLabel.enabled = false;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "powerup")
        {
            // Powerups 1, 3 and 5 add time or arrows depending on m_bonusFate; 2, 4 and 6 add
            // points; 7 to 9 set the arrow colour. Any other index applies nothing, but the
            // powerup is still destroyed below.
            if (m_drawBowScript.m_selectedPowerup == 1)
            {
                // When m_bonusFate is true the bonus is time, otherwise it is arrows, and the
                // label shows whichever is being counted.
                if (m_drawBowScript.m_bonusFate == true)
                {
                    m_drawBowScript.m_timeLeft += 10f;
                    m_drawBowScript.m_arrowsOrTimeLeftLabel.text = m_drawBowScript.m_timeLeft.ToString("F1");
                    PowerupLabel("+10 sec");
                }
                else
                {
                    // Arrows are added to both m_arrowsToUse and m_allArrows so both counters stay
                    // in step.
                    m_drawBowScript.m_arrowsToUse += 5;
                    m_drawBowScript.m_allArrows += 5;
                    m_drawBowScript.m_arrowsOrTimeLeftLabel.text = m_drawBowScript.m_arrowsToUse.ToString();
                    PowerupLabel("+5 Arrows");
                }
            }
            else if (m_drawBowScript.m_selectedPowerup == 2)
            {
                // Point bonuses go through the static total, the label and DrawBow, in the same
                // way target hits do.
                m_s_points += 500;
                m_totalPointsLabel.text = m_s_points.ToString();
                m_drawBowScript.m_totalscore = m_s_points;
                PowerupLabel("+500 Points");
            }
            else if (m_drawBowScript.m_selectedPowerup == 3)
            {
                if (m_drawBowScript.m_bonusFate == true)
                {
                    m_drawBowScript.m_timeLeft += 5f;
                    m_drawBowScript.m_arrowsOrTimeLeftLabel.text = m_drawBowScript.m_timeLeft.ToString("F1");
                    PowerupLabel("+5 sec");
                }
                else
                {
                    m_drawBowScript.m_arrowsToUse += 3;
                    m_drawBowScript.m_allArrows += 3;
                    m_drawBowScript.m_arrowsOrTimeLeftLabel.text = m_drawBowScript.m_arrowsToUse.ToString();
                    PowerupLabel("+3 Arrows");
                }
            }
            else if (m_drawBowScript.m_selectedPowerup == 4)
            {
                m_s_points += 300;
                m_totalPointsLabel.text = m_s_points.ToString();
                m_drawBowScript.m_totalscore = m_s_points;
                PowerupLabel("+300 Points");
            }
            else if (m_drawBowScript.m_selectedPowerup == 5)
            {
                if (m_drawBowScript.m_bonusFate == true)
                {
                    m_drawBowScript.m_timeLeft += 3f;
                    m_drawBowScript.m_arrowsOrTimeLeftLabel.text = m_drawBowScript.m_timeLeft.ToString("F1");
                    PowerupLabel("+3 sec");
                }
                else
                {
                    m_drawBowScript.m_arrowsToUse += 2;
                    m_drawBowScript.m_allArrows += 2;
                    m_drawBowScript.m_arrowsOrTimeLeftLabel.text = m_drawBowScript.m_arrowsToUse.ToString();
                    PowerupLabel("+2 Arrows");
                }
            }
            else if (m_drawBowScript.m_selectedPowerup == 6)
            {
                m_s_points += 100;
                m_totalPointsLabel.text = m_s_points.ToString();
                m_drawBowScript.m_totalscore = m_s_points;
                PowerupLabel("+100 Points");
            }
            else if (m_drawBowScript.m_selectedPowerup == 7)
            {
                // Only the colour is stored here; the doubling, tripling or fivefold bonus is
                // applied on a target hit while DrawBow.m_colorArrowUsed is true.
                m_drawBowScript.m_arrowColor = 1;
                PowerupLabel("BRONZE ARROW");
            }
            else if (m_drawBowScript.m_selectedPowerup == 8)
            {
                m_drawBowScript.m_arrowColor = 2;
                PowerupLabel("SILVER ARROW");
            }
            else if (m_drawBowScript.m_selectedPowerup == 9)
            {
                m_drawBowScript.m_arrowColor = 3;
                PowerupLabel("GOLD ARROW");
            }

            // Runs after any branch, so a powerup is used up on the first arrow that touches it.
            Destroy(col.gameObject);
        }
    }

    public void PowerupLabel(string powerupName)
    {
        // Example: if the top screen edge is at world y 5, the ratio is 72, and an arrow at (1, 2)
        // makes the label tween from (72, 144) up to (72, 194).
        m_worldToGuiRatio = 360f / Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height)).y;
        // The prefab's own components are changed before Instantiate, so the clone starts with
        // this text and tween path.
        m_tweenPositionScript = powerupPrefab.GetComponent<TweenPosition>();
        m_tweenPositionScript.from = new Vector3(transform.position.x * m_worldToGuiRatio, transform.position.y * m_worldToGuiRatio);
        m_tweenPositionScript.to = new Vector3(m_tweenPositionScript.from.x, m_tweenPositionScript.from.y + 50);
        powerupPrefab.GetComponent<UILabel>().text = powerupName;

        m_powerupObject = Instantiate(powerupPrefab);
    }

    // Use this for initialization
    void Start()
    {
        IsArrowReleased = false;
    }

    // Update is called once per frame
    void Update()
    {
        // The steering and stall checks below run only while the arrow is in flight.
        if (IsArrowReleased)
        {
            // These are quaternion components, not Euler angles. When x and z are zero and the
            // velocity is zero, the arrow has come to rest without a collision. It is then handled
            // like a miss: counted as released, target moved with false, bow re-armed and the
            // arrow destroyed at once.
            if (gameObject.transform.rotation.x == 0)
            {
                if (gameObject.transform.rotation.z == 0)
                {
                    if (_Rigidbody.velocity.x == 0)
                    {
                        if (_Rigidbody.velocity.y == 0)
                        {
                            Debug.Log(" BROKEN ARROW DELETED" + gameObject.transform.position);
                            transform.FindChild("particles").GetComponent<ParticleSystem>().Stop();
                            GetComponent<Collider2D>().isTrigger = true;
                            m_drawBowScript.m_relasedArrows++;
                            // Passing false here matches the ground-hit path, while a target hit
                            // passes true through ChangeTarget.
                            m_drawBowScript.ChangeTargetPosition(false);
                            m_drawBowScript.m_isBowReady = true;
                            GetComponent<Rigidbody2D>().isKinematic = true;
                            IsArrowReleased = false;
                            Invoke("DestroyArrow", 0);
                            return;
                        }
                    }
                }
            }

               // The heading comes from the movement over this frame; for example velocity (3, 3)
               // gives Atan2 of 45 degrees, so the arrow points up and to the right.
               m_arrowNextPosition = GetComponent<Rigidbody2D>().velocity * Time.deltaTime;
               m_rotZ = Mathf.Atan2(m_arrowNextPosition.y, m_arrowNextPosition.x) * Mathf.Rad2Deg;

               transform.rotation = Quaternion.Euler(0, 0, m_rotZ);
        }
    }
    /// <summary>
    /// Cleared on every path that stops the arrow, which also stops Update from steering it.
    /// </summary>
    public bool IsArrowReleased
    {
        set { m_isArrowReleased = value; }
        get { return m_isArrowReleased; }
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        // Every collision stops the trail particles, turns the collider into a trigger so it stops
        // pushing against things, and counts the arrow as released, before the tag is checked.
        transform.FindChild("particles").GetComponent<ParticleSystem>().Stop();
        GetComponent<Collider2D>().isTrigger = true;
        m_drawBowScript.m_relasedArrows++;
        _ArrowHit = true;

        if (col.collider.tag == "ground")
        {
            _ArrowOnGround = true;
            // A ground hit leaves the arrow visible for two seconds before removal.
            Invoke("DestroyArrow", 2);

            if (m_buttonClickScript.GameMode == ButtonClick.GameModeTypes.LAZY_ARROWS)
            {
                m_drawBowScript.ChangeTargetPosition(false);
            }
            // Any ground hit in LAZY_ARROWS mode resets the bullseye streak, but only until it
            // reaches 3; after that the unlock count is kept.
            if (SaveGame.m_bullseye < 3 && m_buttonClickScript.GameMode == ButtonClick.GameModeTypes.LAZY_ARROWS)
            {
                SaveGame.m_bullseye = 0;
                PlayerPrefs.SetInt("bullseye", SaveGame.m_bullseye);
            }
            // The SHOOTING_RUSH counter is reset by a ground hit only while it is below 30, so
            // reaching 30 keeps it.
            if (SaveGame.m_RushInTarget < 30 && m_buttonClickScript.GameMode == ButtonClick.GameModeTypes.SHOOTING_RUSH)
            {
                SaveGame.m_RushInTarget = 0;
                PlayerPrefs.SetInt("rushtarget", SaveGame.m_RushInTarget);
            }
            m_drawBowScript.m_isBowReady = true;
            GetComponent<Rigidbody2D>().isKinematic = true;
            IsArrowReleased = false;

            #region bow hit the ground
            // Parenting keeps the frozen arrow attached to what it hit if that object moves.
            transform.parent = col.gameObject.transform;
            // Once fewer than 14 arrows remain, a miss removes one object tagged "powerup".
            if (m_drawBowScript.m_arrowsToUse < 14)
                Destroy(GameObject.FindWithTag("powerup"));
            #endregion

        }

        if (col.collider.tag == "target")
        {
            m_drawBowScript.m_inTarget++;
            IsArrowReleased = false;

            splashParticles.playbackSpeed = 2;
            splashParticles.Play();

            GetComponent<AudioSource>().Play();
            

            // Kinematic stops gravity and forces, so the arrow stays where it struck.
            GetComponent<Rigidbody2D>().isKinematic = true;

            transform.parent = col.gameObject.transform;

            // Only the vertical offset from the target centre picks the ring; horizontal position
            // is ignored.
            m_distance = Mathf.Abs(transform.position.y - col.gameObject.transform.position.y);

            // Rings by distance: under 0.05 gives 200 (bullseye), under 0.13 gives 100, under 0.26
            // gives 50, under 0.41 gives 30, under 0.55 gives 20, otherwise 10. Each ring raises
            // the step counter.
            if (m_distance < 0.05f)
            {
                m_value = 200;
                m_s_step++;

                #region play games - achiv. inc. on bullseye
                // Only LAZY_ARROWS mode bullseyes count towards the level unlock and the online
                // achievement increment.
                if (m_buttonClickScript.GameMode == ButtonClick.GameModeTypes.LAZY_ARROWS)
                {
                    SaveGame.m_bullseye++; // checking if any bulls eye in row
                    ((PlayGamesPlatform)Social.Active).IncrementAchievement("ACHIEVEMENT_ID_PLACEHOLDER", 1, (bool success) =>
                    {
                    });
                    PlayerPrefs.SetInt("bullseye", SaveGame.m_bullseye);
                    Debug.Log("BULLSEYE!");
                }
                #endregion
            }
            else if (m_distance < 0.13f)
            {
                m_value = 100;
                m_s_step++;
                // Any non-bullseye hit breaks the streak in the same way a ground hit does.
                if (SaveGame.m_bullseye < 3 && m_buttonClickScript.GameMode == ButtonClick.GameModeTypes.LAZY_ARROWS)
                {
                    SaveGame.m_bullseye = 0;
                    PlayerPrefs.SetInt("bullseye", SaveGame.m_bullseye);
                }
            }
            else if (m_distance < 0.26f)
            {
                m_value = 50;
                m_s_step++;
                if (SaveGame.m_bullseye < 3 && m_buttonClickScript.GameMode == ButtonClick.GameModeTypes.LAZY_ARROWS)
                {
                    SaveGame.m_bullseye = 0;
                    PlayerPrefs.SetInt("bullseye", SaveGame.m_bullseye);
                }
            }
            else if (m_distance < 0.41)
            {
                m_value = 30;
                m_s_step++;
                if (SaveGame.m_bullseye < 3 && m_buttonClickScript.GameMode == ButtonClick.GameModeTypes.LAZY_ARROWS)
                {
                    SaveGame.m_bullseye = 0;
                    PlayerPrefs.SetInt("bullseye", SaveGame.m_bullseye);
                }
            }
            else if (m_distance < 0.55)
            {
                m_value = 20;
                m_s_step++;
                if (SaveGame.m_bullseye < 3 && m_buttonClickScript.GameMode == ButtonClick.GameModeTypes.LAZY_ARROWS)
                {
                    SaveGame.m_bullseye = 0;
                    PlayerPrefs.SetInt("bullseye", SaveGame.m_bullseye);
                }
            }
            else
            {
                m_value = 10;
                m_s_step++;
                if (SaveGame.m_bullseye < 3 && m_buttonClickScript.GameMode == ButtonClick.GameModeTypes.LAZY_ARROWS)
                {
                    SaveGame.m_bullseye = 0;
                    PlayerPrefs.SetInt("bullseye", SaveGame.m_bullseye);
                }
            }
            #region kolor łoczniko, zostanie 20 poziomów koloru
            // Caps the step so the scaling factor (1 + step) / 5 is at most 4.
            if (m_s_step > 19)
                m_s_step = 19;
            #endregion

            // The score label starts at the target's position rather than the arrow's, using the
            // same world-to-GUI conversion as PowerupLabel.
            m_worldToGuiRatio = 360f / Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height)).y;
            m_tweenPositionScript = pointsPrefab.GetComponent<TweenPosition>();
            m_tweenPositionScript.from = new Vector3(col.gameObject.transform.position.x * m_worldToGuiRatio, col.gameObject.transform.position.y * m_worldToGuiRatio);
            m_tweenPositionScript.to = new Vector3(m_tweenPositionScript.from.x, m_tweenPositionScript.from.y + 50);
            #region SUMA MNOZNIKOW

            #region mnoznik x1


            if (m_drawBowScript.m_scoreMult == 1)
            {
                // Integer truncation after scaling; for example a 200 bullseye with step 4 gives
                // 200, with step 19 gives 800, and a 10-point edge hit with step 1 gives 4.
                m_value = (int)(m_value * (1f + m_s_step) / 5f);
                pointsPrefab.GetComponent<UILabel>().text = m_value.ToString();
            }
            #endregion

            #region mnoznik zwykly- 2x.3x.5x
            else if (m_drawBowScript.m_scoreMult == 2)
            {
                // Multipliers 2, 3 and 5 apply only when every arrow has been released, that is,
                // on the last arrow. Otherwise m_value stays the unscaled ring value.
                if (m_drawBowScript.m_allArrows == m_drawBowScript.m_relasedArrows)
                {
                    m_value = (int)(m_value * (1f + m_s_step) / 5f);
                    pointsPrefab.GetComponent<UILabel>().text = "2 *" + m_value.ToString();
                    m_value = m_value * 2;
                }
            }
            else if (m_drawBowScript.m_scoreMult == 3)
            {
                if (m_drawBowScript.m_allArrows == m_drawBowScript.m_relasedArrows)
                {
                    m_value = (int)(m_value * (1f + m_s_step) / 5f);
                    pointsPrefab.GetComponent<UILabel>().text = "3 *" + m_value.ToString();
                    m_value = m_value * 3;
                }
            }

            else if (m_drawBowScript.m_scoreMult == 5)
            {
                if (m_drawBowScript.m_allArrows == m_drawBowScript.m_relasedArrows)
                {
                    m_value = (int)(m_value * (1f + m_s_step) / 5f);
                    pointsPrefab.GetComponent<UILabel>().text = "5 *" + m_value.ToString();
                    m_value = m_value * 5;
                }
            }
            #endregion

            #region strzaly kolorowe

            // The colour bonus scales the current m_value again and then multiplies it, and it
            // clears m_colorArrowUsed so the bonus applies to one hit only. Example: with
            // multiplier 1, step 4 and a bullseye, 200 becomes 200, then 200 again, then 400 for
            // bronze.
            if (m_drawBowScript.m_colorArrowUsed && m_drawBowScript.m_arrowColor == 1)
            {
                m_value = (int)(m_value * (1f + m_s_step) / 5f);
                pointsPrefab.GetComponent<UILabel>().text = "2 *" + m_value.ToString();
                m_value = m_value * 2;
                m_drawBowScript.m_colorArrowUsed = false;
            }
            else if (m_drawBowScript.m_colorArrowUsed && m_drawBowScript.m_arrowColor == 2)
            {
                m_value = (int)(m_value * (1f + m_s_step) / 5f);
                pointsPrefab.GetComponent<UILabel>().text = "3 *" + m_value.ToString();
                m_value = m_value * 3;
                m_drawBowScript.m_colorArrowUsed = false;
            }
            else if (m_drawBowScript.m_colorArrowUsed && m_drawBowScript.m_arrowColor == 3)
            {
                m_value = (int)(m_value * (1f + m_s_step) / 5f);
                pointsPrefab.GetComponent<UILabel>().text = "5 *" + m_value.ToString();
                m_value = m_value * 5;
                m_drawBowScript.m_colorArrowUsed = false;
            }

            #endregion

            #endregion

            // The final value goes into the static total, the label and DrawBow together so all
            // three agree.
            m_s_points = m_s_points + m_value;

            m_totalPointsLabel.text = m_s_points.ToString();

            m_drawBowScript.m_totalscore = m_s_points;

            // The label clone is made after the text was chosen above; the arrow is removed one
            // second later.
            m_pointsObject = Instantiate(pointsPrefab);
            Invoke("DestroyArrow", 1);

            // In LAZY_ARROWS mode the target moves and the bow is re-armed after one second; in other
            // modes the bow is not re-armed here.
            if (m_buttonClickScript.GameMode == ButtonClick.GameModeTypes.LAZY_ARROWS)
                Invoke("ChangeTarget", 1);

            #region target hit in shooting rush mode 
            // Each target hit in SHOOTING_RUSH raises the persisted counter that a ground hit
            // resets while it is below 30.
            if (m_buttonClickScript.GameMode == ButtonClick.GameModeTypes.SHOOTING_RUSH)
            {
                SaveGame.m_RushInTarget++;
                PlayerPrefs.SetInt("rushtarget", SaveGame.m_RushInTarget);
            }
            #endregion

            // Same powerup removal as on a miss, once fewer than 14 arrows remain.
            if (m_drawBowScript.m_arrowsToUse < 14)
                Destroy(GameObject.FindWithTag("powerup"));
        }

    }

    /// <summary>
    /// Invoked one second after a LAZY_ARROWS target hit; it moves the target with true and then
    /// re-arms the bow.
    /// </summary>
    void ChangeTarget()
    {
        if (m_buttonClickScript.GameMode == ButtonClick.GameModeTypes.LAZY_ARROWS)
            m_drawBowScript.ChangeTargetPosition(true);
        m_drawBowScript.m_isBowReady = true;
    }

    /// <summary>
    /// Called after a delay by Invoke from the stop paths; clears the hit flag and destroys this
    /// arrow object in every game mode.
    /// </summary>
    public void DestroyArrow()
    {
        _ArrowHit = false;

        if (m_buttonClickScript.GameMode != ButtonClick.GameModeTypes.TARGETS_REVENGE)
            Destroy(gameObject);

        else
            Destroy(gameObject);
    }
    /// <summary>
    /// Clears the shared step, so the next target hit raises it to 1.
    /// </summary>
    public void ResetStep()
    {
        m_s_step = 0;
    }
}
