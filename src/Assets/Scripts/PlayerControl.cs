/*
 * Moves the player over the side of a cylinder of radius r around center, keeping position and
 * velocity as cylindrical coordinates (angle theta, height z). In DONE, each frame it reads arrow
 * input, eases speed toward a target that grows with collected power, turns the heading gradually
 * toward the input, and moves by the average of last and current velocity. It then clamps height
 * and counts down invulnerability. Holding a fire or jump button at full power spends all power on
 * invulnerability. DO_RESET returns it to theta 0, height 0 with no power, and OnGUI draws the
 * power meter.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour {
    public float r = 100;
    public float maxHeight = 10;
    public float minHeight = -10;

    public Vector3 center = Vector3.zero;

    public float minSpeed = 15;
    public float maxSpeed = 45;
    public float invulnSpeed = 100;

    public float invulnDuration = 10;
    public float accelTime = 0.5f;
    public float decelTime = 0.05f;
    public int maxPower = 10;

    public ParticleSystem invulnParticles;

    public CylindricalCoord velocity;
    CylindricalCoord oldVelocity;
    public CylindricalCoord position;

    public Texture unfilledPowerIconTexture;
    public Texture filledPowerIconTexture;
    public Material iconMaterial;
    public int currentPower;
    
    float facingAngle = 0;
    float speed = 0;
    float movementDirection = 0;
    float invulnTimer = 0;
    public float turnRadius = 5;

    /// <summary>
    /// Invulnerable while the countdown, in seconds, is above zero.
    /// </summary>
    public bool isInvulnerable { get { return invulnTimer > 0; } }

    // Use this for initialization
    void Start() {
        // The first PlayerControl to start becomes the shared G.player.
        if (!G.player) {
            G.player = this;
        }
        Reset();
    }

    // Update is called once per frame
    void Update() {
        switch (G.currentResetPhase) {
            case G.ResetPhase.DO_RESET:
                Reset();
                break;
            case G.ResetPhase.DONE:
                DoInvulnTrigger();

                Vector3 input = new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
                if (input.magnitude > 1) {
                    input.Normalize();
                }

                // With defaults, 5 of 10 power gives 15 + 0.5·30 = 30; the float cast keeps the
                // fraction from dropping to 0 by integer division.
                float targetSpeed = Mathf.Lerp(minSpeed, maxSpeed, (float)currentPower / maxPower);
                float desiredSpeed = input.magnitude * targetSpeed;

                // The chosen time is how long reaching maxSpeed from rest takes: 45/0.5 = 90
                // units/s² when pushing, 45/0.05 = 900 units/s² when released.
                float accel = input.magnitude > 0.1f ? accelTime : decelTime;

                float acceleration = maxSpeed / accel;

                float oldSpeed = speed;

                // Invulnerability overrides input and acceleration and jumps straight to
                // invulnSpeed.
                speed = isInvulnerable ? invulnSpeed : Mathf.MoveTowards(speed, desiredSpeed, Time.deltaTime * acceleration);

                // With almost no input, the last heading is kept.
                if (input.magnitude > 0.01f) {
                    facingAngle = Mathf.Atan2(input.y, input.x);

                    // The lerp moves a fraction of the remaining angle each frame; at speed 30 and
                    // turnRadius 5, 6·(1/60) = 0.1 of it per frame at 60 fps.
                    float turnSpeed = targetSpeed / turnRadius;

                    // From rest the heading snaps straight to the input direction.
                    movementDirection = oldSpeed > float.Epsilon ?
                        Util.WrappedLerp(movementDirection, facingAngle, turnSpeed * Time.deltaTime, -Mathf.PI, Mathf.PI) :
                        facingAngle;


                }

                velocity.z = speed * Mathf.Sin(movementDirection);
                // Dividing by r turns surface speed into angular speed: 30 units/s at r 100 is 0.3
                // rad/s.
                velocity.theta = speed * Mathf.Cos(movementDirection) / r;

                CylindricalCoord avgVelocity = 0.5f * (oldVelocity + velocity);
                position.r = r;
                // Theta is wrapped into [-π, π) after each step.
                position.theta = Util.WrapRadians(position.theta + avgVelocity.theta * Time.deltaTime);
                position.z += avgVelocity.z * Time.deltaTime;

                if (position.z < minHeight) {
                    position.z = minHeight;
                    // Zeroing here also zeroes z in oldVelocity, which next frame's average uses.
                    velocity.z = 0;
                }

                if (position.z > maxHeight) {
                    position.z = maxHeight;
                    velocity.z = 0;
                }

                transform.position = center + position.toCartesian();

                oldVelocity = velocity;

                if (invulnTimer > 0) {
                    invulnTimer -= Time.deltaTime;
                    // This fires once, when the timer first drops below zero; after that the timer
                    // stays negative.
                    if (invulnTimer < 0) {
                        invulnParticles.Stop();
                        Debug.Log("<<SOUND AND PARTICLES HERE - end invuln>>");
                    }
                }
                break;
            default:
                return;
        }
    }

    /// <summary>
    /// Converts angular speed back to surface speed through r and combines it with vertical speed;
    /// theta 0.3 with z 0 gives 30.
    /// </summary>
    public float GetCurrentSpeed() {
        float xzSpeed = velocity.theta * r;
        float ySpeed = velocity.z;

        return Mathf.Sqrt(xzSpeed * xzSpeed + ySpeed * ySpeed);
    }

    /// <summary>
    /// Restores the start state used by Start and by each DO_RESET.
    /// </summary>
    void Reset() {
        invulnParticles.Stop();
        invulnParticles.Clear();
        oldVelocity = velocity = CylindricalCoord.zero;
        position = new CylindricalCoord(r, 0, 0);
        transform.position = center + position.toCartesian();

        currentPower = 0;

        facingAngle = 0;
        invulnTimer = 0;
    }

    void OnGUI() {
        switch (G.currentResetPhase) {
            case G.ResetPhase.DONE:
                break;
            default:
                return;
        }

        if (Event.current.type.Equals(EventType.Repaint)) {
            // Icons are the smaller of the texture height and 90% of the screen split by maxPower:
            // 97.2 px each at 1080 px with 10 power. offset centres the column vertically.
            float iconHeight = Mathf.Min(unfilledPowerIconTexture.height, 0.9f * Screen.height / maxPower);
            float iconWidth = iconHeight;
            float offset = 0.5f * (Screen.height - maxPower * iconHeight);

            for (int i = 0; i < maxPower; i++) {
                Rect rect = new Rect(iconWidth, offset + i * iconHeight, iconHeight, iconHeight);
                // Filling runs from the bottom: with 3 of 10 power, indices 7, 8 and 9 are drawn
                // filled.
                Texture tex = i >= maxPower - currentPower ? filledPowerIconTexture : unfilledPowerIconTexture;
                Graphics.DrawTexture(rect, tex, iconMaterial);
            }
        }
    }

    /// <summary>
    /// Fires only when not already invulnerable and at full power; it checks the button held state,
    /// not a fresh press.
    /// </summary>
    void DoInvulnTrigger() {
        if (!isInvulnerable) {
            if (currentPower >= maxPower) {
                if (Input.GetButton("Fire1") || Input.GetButton("Fire2") || Input.GetButton("Fire3") || Input.GetButton("Jump")) {
                    invulnTimer = invulnDuration;
                    currentPower = 0;
                    invulnParticles.Play(false);
                    Debug.Log("<<SOUND AND PARTICLES HERE - start invuln>>");
                }

            }
        }
    }
}
