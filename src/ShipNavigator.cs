/*
 * Moves the player ship around an ellipse centred on a "Center" object, with the angle in radians,
 * radiusA on x and radiusB on y. Update advances the angle by speed in the current direction,
 * places the ship and turns it to face its motion. It then applies any pending spin and radius
 * change. SpeedUp and SpeedDown queue a one-rail change of both radii that Rolling feeds in
 * gradually, and Allocate records a starting pose that Reset restores.
 */
using UnityEngine;

public class ShipNavigator : MonoBehaviour, NavigationInterface
{
    public GameObject center;

    public float radiusA = 5.5F;
    public float radiusB = 3.5F;
    public float radiusRailSize = 1F;
    public float angle;
    public bool rightWay = true;

    public float speed = 5;
    private float turnDelay;
    private float turnTime = 1;

    private float rolling;
    private float radiusChange;

    private Vector3 prevPos;

    private FxManager soundManager;
    private TutorialManager tutorialManager;

    private bool initialRW;
    private float initialAng;
    private float initialRA = 5.5F;
    private float initialRB = 3.5F;

    // Use this for initialization
    void Start()
    {
        if (center == null)
        {
            center = GameObject.Find("Center");
        }
        tutorialManager = GameObject.Find("LevelManager").GetComponent<TutorialManager>();
        soundManager = GameObject.Find("LevelManager").GetComponent<FxManager>();
    }


    
    public SpawnInfo GetSpawnInfo(){
        return new SpawnInfo('P', 0, angle , radiusA, speed);
    }

    public void Allocate(float initial, float extraR)
    {
        angle = initial;
        // Adds to the current radii, so a second call shifts them again; the result is what Reset
        // restores.
        radiusA += extraR;
        radiusB += extraR;

        initialAng = angle;
        initialRA = radiusA;
        initialRB = radiusB;
        initialRW = rightWay;
        
    }

    public void Reset()
    {
        angle = initialAng;
        radiusA = initialRA;
        radiusB = initialRB;
        rightWay = initialRW;
        radiusChange = 0;
    }

    public void SpeedUp()
    {
        // The limit includes the change still pending, so rapid swipes stop at 12 outward and 5.5
        // inward, measured on radiusA.
        if (radiusA + radiusChange < 12)
        {
            radiusChange += radiusRailSize;
            // 360 starts a spin that Rolling winds down over about one second.
            rolling = 360;
            EnsureMinSpeed(true);

            soundManager.RollingSound();
            tutorialManager.SwipeUpStepDone();
        }
    }

    public void SpeedDown()
    {
        if (radiusA + radiusChange > 5.5)
        {
            radiusChange -= radiusRailSize;
            rolling = 360;
            EnsureMinSpeed(false);

            soundManager.RollingSound();
            tutorialManager.SwipeDownStepDone();
        }
    }

    public void SwitchWay()
    {
        // The direction flips at most once per turnTime, which is 1 s.
        if (turnDelay <= 0)
        {
            rightWay = !rightWay;
            soundManager.RollingSound();
            turnDelay = turnTime;

            tutorialManager.ChangeDirectionStepDone();
        }
    }


    private void EnsureMinSpeed(bool positive)
    {
        // Lifts a stalled speed off zero: 0 becomes 0.01 after SpeedUp and -0.01 after SpeedDown.
        // Speeds outside ±0.01 are left alone.
        if(speed > -0.01f && speed < 0.01f)
        {
            if (positive) speed = 0.01f;
            else speed -= 0.01f;
        }
    }

    private void Update()
    {
        if (Time.timeScale == 0) return;



        if (turnDelay >= 0) turnDelay -= Time.deltaTime;

        // Move Player
        if (rightWay) angle += speed * Time.deltaTime;
        else angle -= speed * Time.deltaTime;

        // Move Player
        float xx = center.transform.position.x + Mathf.Cos(angle) * radiusA;
        // Mathf.Cos and Sin take radians, so speed is in radians per second.
        float yy = center.transform.position.y + Mathf.Sin(angle) * radiusB;

        transform.position = new Vector3(xx, yy, 0);
       
        Turning();
        Rolling();

        prevPos = transform.position;
    }

    private void Turning()
    {
        // Faces the ship along the step taken since the previous Update.
        Vector3 dir = transform.position - prevPos;
        dir.z = 0.0F;
        transform.rotation = Quaternion.LookRotation(dir);
    }

    private void Rolling()
    {
        if (rolling > 0)
        {
            rolling -= 360 * Time.deltaTime;
            // rolling shrinks by 360 per second and is applied as this frame's rotation, so the
            // spin starts fast and slows down.
            transform.Rotate(0.0F, 0.0F, rolling);
        }

        if(radiusChange != 0)
        {
            // Radii move at radiusRailSize units per second, so with rail size 1 a one-rail change
            // takes one second. The last step applies only the remainder, so the total matches
            // exactly.
            float change = radiusRailSize * Time.deltaTime;
            if(radiusChange >= 0)
            {
                if(radiusChange > change)
                {
                    radiusChange -= change;
                    radiusA += change;
                    radiusB += change;
                } else
                {
                    radiusA += radiusChange;
                    radiusB += radiusChange;
                    radiusChange = 0;
                }
            }
            else
            {
                if(radiusChange < -change)
                {
                    radiusChange += change;
                    radiusA -= change;
                    radiusB -= change;
                }
                else
                {
                    radiusA += radiusChange;
                    radiusB += radiusChange;
                    radiusChange = 0;
                }
            }
        }
    }


}
