/*
 * Simulates one round game piece on a flat XZ field and sets up how it looks at the start of a
 * match. A piece whose Number is 0 acts as the ball, and every other piece acts as a puck. Each
 * FixedUpdate runs Move, which applies friction, shifts the transform, rotates it, and stores
 * LastSpeed. Accelator compares the current speed with that stored LastSpeed. Collisions are
 * handled with circle overlap tests in CheckCollision and Collide, then ReactOnCollision exchanges
 * velocity through collision2Ds, pushes the pair apart and adds spin. ReflectOnWall handles wall
 * bounces. OnEnable picks weather particles and the team sprite from PublicManager state.
 */
using UnityEngine;

/// <summary>
/// بازیکنان تیم
/// </summary>
public partial class Player : MonoBehaviour
{
    #region Instance
    [HideInInspector]
    public int aimLevel;
    /// <summary>
    /// Number 0 selects ball behaviour throughout. It sets the rolling in Roll, the spark set and
    /// loss factor in ReactOnCollision, the spin factor, the particles and whether a team sprite is
    /// applied.
    /// </summary>
    [SerializeField]
    private int number;
    [SerializeField]
    private float mass;
    /// <summary>
    /// Used for the overlap test, the separation distance, the roll angle per unit of travel and
    /// the spin divisor.
    /// </summary>
    [SerializeField]
    private float radius;
    /// <summary>
    /// Velocity in units per second. Shift drops its y part, and ReactOnCollision overwrites it
    /// directly through collision2Ds out parameters, bypassing the Speed property.
    /// </summary>
    [SerializeField]
    private Vector3 speed;
    public int TeamId;
    public GameObject puck;
    public GameObject[] particles;
    /// <summary>
    /// Constant deceleration in units per second squared, applied along the current direction of
    /// motion.
    /// </summary>
    public float friction = 1.2f;
    /// <summary>
    /// Proportional decay rate for aspeed per second.
    /// </summary>
    public float AngularFriction = 2f;
    /// <summary>
    /// Angular speed. Move turns it into a rotation about y through Roll, and collisions and wall
    /// bounces add to it.
    /// </summary>
    public float aspeed;
    /// <summary>
    /// Speed as it was at the end of the last Move. Accelator measures change against it.
    /// </summary>
    public Vector3 LastSpeed;
    public float DecreaseSpeed = .100f;
    /// <summary>
    /// Vector from this piece to the last piece it collided with. Its direction drives the sign and
    /// size of the added spin.
    /// </summary>
    public Vector3 direction;

    /// <summary>
    /// Loss factor passed to collision2Ds when two pucks collide.
    /// </summary>
    float PuckLostEpsilon = 0.6f;
    /// <summary>
    /// Loss factor passed to collision2Ds when the ball takes part in a collision.
    /// </summary>
    float BallLostEpsilon = 1f;
    /// <summary>
    /// Fraction of speed kept before a wall reflection, so 0.82 keeps 82 percent.
    /// </summary>
    float BallWallLostEpsilon = 0.82f;
    #endregion

    #region Property
    public int Number
    {
        get { return number; }
        set { number = value; }
    }
    public float Mass
    {
        get { return mass; }
        set { mass = value; }
    }
    public float Radius
    {
        get { return radius; }
        set { radius = value; }
    }
    public Vector3 Speed
    {
        get { return speed; }
        set { speed = value; }
    }
    public Vector3 Accelator
    {
        // Change in speed per physics step. For example, going from (2,0,0) to (1.9,0,0) with
        // fixedDeltaTime 0.02 gives (-5,0,0). ReactOnCollision and ReflectOnWall read this after
        // replacing speed, so it measures the jump the impact caused relative to the last Move.
        get { return (Speed - LastSpeed) / Time.fixedDeltaTime; }
    }
    #endregion

    #region Methods
    /// <summary>
    /// کند کردن بازیکن
    /// </summary>
    public void Accelarate()
    {
        // Linear friction removes a fixed amount along the unit direction. For example, speed
        // (3,0,4) has magnitude 5, and with friction 1.2 and dt 0.02 it loses (0.0144,0,0.0192).
        // Below speedDownLimit the piece is stopped outright instead of being stepped further.
        if (Speed != new Vector3(0, 0, 0))
        {
            if (Speed.magnitude < PlayersController.Instance.speedDownLimit)
            {
                Speed = new Vector3(0, 0, 0);
            }
            else
            {
                speed -= friction * Speed / Speed.magnitude * Time.fixedDeltaTime;
            }
        }
        // Angular friction is proportional: aspeed 10 with AngularFriction 2 and dt 0.02 becomes
        // 9.6. Because this decay alone never reaches zero, the aSpeedDownLimit cutoff is what
        // finally stops the spin.
        if (aspeed != 0)
        {
            if (Mathf.Abs(aspeed) < PlayersController.Instance.aSpeedDownLimit)
            {
                aspeed = 0;
            }
            else
            {
                aspeed -= AngularFriction * aspeed * Time.fixedDeltaTime;
            }
        }
    }
    /// <summary>
    ///چرخاندن بازیکن
    /// </summary>
    /// <param name="shitVal"></param>
    public void Roll(Vector3 shitVal, Vector3 rollVal)
    {
        // The ball rolls: the distance travelled divided by the circumference, times 360, gives
        // degrees. For example, with radius 0.5, moving 0.0314 along z turns about 3.6 degrees
        // about x. Travel along x turns about negative z. Move passes rollVal.y as -aspeed*dt, so
        // the y turn is +aspeed*dt.
        if (Number == 0)
        {
            Vector3 eularAmount;
            eularAmount.x = (shitVal.z / (2 * Mathf.PI * radius)) * 360;
            eularAmount.y = -rollVal.y;
            eularAmount.z = -((shitVal.x / (2 * Mathf.PI * radius)) * 360);
            // When the local player is on the away side, the rolling about x and z is mirrored.
            if (PublicManager.Instance.MySide == Side.AwayTeam)
            {
                eularAmount.x *= -1;
                eularAmount.z *= -1;

            }
            gameObject.transform.Rotate(eularAmount.x, eularAmount.y, eularAmount.z, Space.Self);
        }
        else
        {
            // Pucks do not roll. Only the puck child turns about y, and this piece's own transform
            // is left unrotated.
            puck.transform.Rotate(0, -rollVal.y, 0, Space.Self);

        }
    }
    public void Collide()
    {

    }
    /// <summary>
    /// بررسی تداخل یا برخورد
    /// </summary>
    /// <param name="collidingObject"></param>
    public bool CheckCollision(GameObject collidingObject)
    {
        // Only objects carrying a Player count. Distance is measured in the XZ plane only. The
        // 0.00001 tolerance keeps pieces left exactly touching, as ReactOnCollision's separation
        // leaves them, from being reported again. For example, radii 0.5 and 0.5 at distance
        // 0.999995 do not count.
        if (collidingObject.GetComponent<Player>())
        {
            float dist;
            dist = Mathf.Sqrt(Mathf.Pow((gameObject.transform.position.x - collidingObject.transform.position.x), 2) + Mathf.Pow((gameObject.transform.position.z - collidingObject.transform.position.z), 2));
            float sumR = gameObject.GetComponent<Player>().radius + collidingObject.GetComponent<Player>().radius;
            if (dist < sumR - .00001f)
            {
                return true;
            }
            return false;
        }
        else
        {
            return false;
        }
    }

    public bool Collide(Player collidingObject)
    {
        // Runs the overlap test and, on a hit, the full response, then tells the caller whether
        // anything happened.
        if (CheckCollision(collidingObject.gameObject))
        {
            ReactOnCollision(collidingObject.gameObject);
            return true;

        }
        return false;
    }
    /// <summary>
    /// سرعت و جهت بعد از برخورد 
    /// </summary>
    /// <param name="collidingObject"></param>
    public void ReactOnCollision(GameObject collidingObject)
    {
        Player temp = collidingObject.GetComponent<Player>();
        // Half the magnitude of the summed velocities. Opposite velocities (1,0,0) and (-1,0,0)
        // give 0, while matching ones give 1. Below 0.5 the spark prefab at index 0 is used,
        // otherwise the one at index 1.
        float avSpeed = Vector3.Magnitude(temp.Speed + Speed) / 2;
        // The collision speed for audio is only reported outside tutorial matches.
        if (PublicManager.Instance.matchType != MatchType.Tutorial)
            AudioManager.instance.AverageSpeedOnColide = Vector3.Magnitude(temp.Speed + Speed) / 2;
        GameObject sparks;
        // Any collision involving the ball uses ballSparks and the ball notification. Only
        // puck-against-puck collisions use puckSparks.
        if (Number == 0 || temp.Number == 0)
        {
            if (avSpeed < .5f)
                sparks = Instantiate(PlayersController.Instance.ballSparks[0], collidingObject.transform.position, Quaternion.identity);
            else
                sparks = Instantiate(PlayersController.Instance.ballSparks[1], collidingObject.transform.position, Quaternion.identity);
            // Each spawned spark object is destroyed after its particle system's main duration.
            Destroy(sparks, sparks.GetComponent<ParticleSystem>().main.duration);
            PlayersController.Instance.OnBallCollidedPuck();
        }
        else
        {
            if (avSpeed < .5f)
                sparks = Instantiate(PlayersController.Instance.puckSparks[0], collidingObject.transform.position, Quaternion.identity);
            else
                sparks = Instantiate(PlayersController.Instance.puckSparks[1], collidingObject.transform.position, Quaternion.identity);
            Destroy(sparks, sparks.GetComponent<ParticleSystem>().main.duration);
            PlayersController.Instance.OnPuckCollidedPuck();
        }
        // The distance is measured before the separation step below moves either piece.
        float dist;
        dist = Mathf.Sqrt(Mathf.Pow((gameObject.transform.position.x - collidingObject.transform.position.x), 2) + Mathf.Pow((gameObject.transform.position.z - collidingObject.transform.position.z), 2));
        float sumR = radius + temp.radius;
        if (temp.Number == 0 || Number == 0)
        {
            // Position and speed components are passed z before x for both pieces. The out
            // arguments write the new velocities straight into both pieces' speed fields.
            collision2Ds(
                   mass, temp.mass, BallLostEpsilon, transform.position.z, transform.position.x, collidingObject.transform.position.z, collidingObject.transform.position.x,
                   Speed.z, Speed.x, temp.Speed.z, temp.Speed.x, out speed, out temp.speed);
        }
        else
        {
            collision2Ds(
                   mass, temp.mass, PuckLostEpsilon, transform.position.z, transform.position.x, collidingObject.transform.position.z, collidingObject.transform.position.x,
                   Speed.z, Speed.x, temp.Speed.z, temp.Speed.x, out speed, out temp.speed);
        }

        // The other piece gets -direction, so both spins are measured against the line joining
        // their centres.
        direction = collidingObject.transform.position - transform.position;
        // The overlap is split equally between the two pieces. For example, with radii 0.5 each
        // and the pieces 0.8 apart along x, the shift is (0.2,0,0), so this piece moves -0.1 and
        // the other +0.1, leaving them exactly 1 apart.
        if (dist < sumR)
        {
            Vector3 relativDistance = new Vector3(collidingObject.transform.position.x - gameObject.transform.position.x, 0,
                collidingObject.transform.position.z - gameObject.transform.position.z);

            Vector3 shitVal = relativDistance.normalized * (radius + temp.radius) - relativDistance;
            Shift(-shitVal / 2);
            temp.Shift(shitVal / 2);
        }
        // Added spin is k times Accelator magnitude times the sine of the signed angle between
        // direction and speed, divided by radius. k is 2 for pucks and 3/2 for the ball. A hit
        // along the line of centres gives sine 0, so no spin is added.
        if (number != 0)
        {
            aspeed += (2 * Accelator.magnitude * Mathf.Sin(SignAngle(direction, Speed))) / (radius);

        }
        else
        {
            aspeed += (3 * Accelator.magnitude * Mathf.Sin(SignAngle(direction, Speed))) / (2 * radius);

        }
        // The same spin rule applied to the other piece, using its own accelerator, radius and the
        // reversed direction.
        if (temp.number != 0)
        {
            float teta = Mathf.Sin(SignAngle(-direction, temp.Speed));
            temp.aspeed += (2 * temp.Accelator.magnitude * teta) / (temp.radius);

        }
        else
        {
            temp.aspeed += (3 * temp.Accelator.magnitude * Mathf.Sin(SignAngle(-direction, temp.Speed))) / (2 * temp.radius);
        }
    }
    /// <summary>
    /// حرکت
    /// </summary>
    public void Move()
    {
        // Friction runs first, so displacement uses the reduced speed. LastSpeed is stored last,
        // so collisions before the next Move compare against this step's final speed.
        Accelarate();
        Shift(Speed * Time.fixedDeltaTime);
        Roll(Speed * Time.fixedDeltaTime, Vector3.down * aspeed * Time.fixedDeltaTime);
        LastSpeed = Speed;

    }
    /// <summary>
    /// جابجایی بازیکن
    /// </summary>
    /// <param name="t"></param>
    private void Shift(Vector3 t)
    {
        // The y component is cleared so the piece never leaves its height.
        t.y = 0;
        gameObject.transform.position += t;
    }
    #endregion

    private void OnEnable()
    {

        #region Particles
        // When matchData.id is above 10, weather is ignored: particles 0 to 2 are turned off, and
        // the ball turns off particle 3 and turns on 4 and 5. The ball's array therefore needs at
        // least six entries.
        if (PublicManager.Instance.matchData.id > 10)
        {
            particles[0].gameObject.SetActive(false);
            particles[1].gameObject.SetActive(false);
            particles[2].gameObject.SetActive(false);
            if (number == 0)
            {
                particles[3].gameObject.SetActive(false);
                particles[4].gameObject.SetActive(true);
                particles[5].gameObject.SetActive(true);
            }
        }
        else
        {
            // Sunny changes nothing. Rainy turns on particle 0. Snowy turns on 1, plus 2 for
            // pucks, while the ball turns 2 and 3 off.
            switch (PublicManager.Instance.matchData.Weather)
            {
                case WeatherEnum.Sunny:
                    break;
                case WeatherEnum.Rainny:
                    particles[0].gameObject.SetActive(true);
                    break;
                case WeatherEnum.Snowy:
                    particles[1].gameObject.SetActive(true);
                    if (Number != 0)
                    {
                        particles[2].gameObject.SetActive(true);
                    }
                    else
                    {
                        particles[2].gameObject.SetActive(false);
                        particles[3].gameObject.SetActive(false);
                    }
                    break;
            }
        }
        #endregion
        #region Team LOOK
        // Team art is applied only to pucks, and only pucks reset aspeed here.
        if (Number != 0)
        {
            SpriteRenderer image = puck.GetComponent<SpriteRenderer>();
            string postFix = string.Empty;
            // In the tutorial both teams show the selected team's sprite from Resources
            // "Flags/<TeamName><suffix>". National-league teams get no suffix, others get "_Home"
            // for TeamId 0 and "_Away" otherwise.
            if (PublicManager.Instance.matchType == MatchType.Tutorial)
            {
                if (TeamId == 0)
                {
                    postFix = TeamsList.IsInLeague(LeagueType.National, PublicManager.Instance.Parameters2.SelectedTeam.LocalValue) ? string.Empty : "_Home";
                }
                else
                {
                    postFix = TeamsList.IsInLeague(LeagueType.National, PublicManager.Instance.Parameters2.SelectedTeam.LocalValue) ? string.Empty : "_Away";
                }

                image.sprite = Resources.Load<Sprite>("Flags/" + TeamsList.GetTeamData(PublicManager.Instance.Parameters2.SelectedTeam.LocalValue).TeamName + postFix);
                // The Rotate child's sprite keeps full white tint for tutorial pucks.
                GetComponentInChildren<Rotate>().gameObject.GetComponent<SpriteRenderer>().color = Color.white;
            }
            else
            {

                // Event matches with a club use club ids. If both sides share a club whose puckId
                // is in the national league, the away side becomes a bot club. Event matches
                // without a club swap an identical national-league team for RandomLeagueTeam.
                // Other match types take both selected teams as they are.
                int homeTeamId = 0;
                int awayTeamId = 0;
                if (PublicManager.Instance.matchType == MatchType.Event)
                {
                    EventResponseBase eventData = PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex];
                    if (eventData.extra.haveClub)
                    {
                        homeTeamId = eventData.MyClubId;
                        awayTeamId = PublicManager.Instance.AwayData.FanTeamId;
                        if (homeTeamId == awayTeamId)
                        {
                            if (TeamsList.IsInLeague(LeagueType.National, eventData.fullInfo.Clubs.Find(x => x.Id == eventData.MyClubId).extra.puckId))
                                awayTeamId = TeamsList.GetBotClubId(PublicManager.Instance.matchData.id, false);
                        }
                    }
                    else
                    {
                        homeTeamId = PublicManager.Instance.Parameters2.SelectedTeam.LocalValue;
                        awayTeamId = PublicManager.Instance.AwayData.SelectedTeamId;
                        if (homeTeamId == awayTeamId)
                        {
                            if (TeamsList.IsInLeague(LeagueType.National, homeTeamId))
                                awayTeamId = TeamsList.RandomLeagueTeam(LeagueType.National, homeTeamId);
                        }
                    }
                }
                else
                {
                    homeTeamId = PublicManager.Instance.Parameters2.SelectedTeam.LocalValue;
                    awayTeamId = PublicManager.Instance.AwayData.SelectedTeamId;
                }
                // The home team's art is shown when TeamId 0 matches the local home side, or a
                // non-zero TeamId matches the local away side. Home art gets a white tint and away
                // art a translucent grey tint.
                if (TeamId == 0)
                {
                    if (PublicManager.Instance.MySide == Side.HomeTeam)
                    {
                        if (PublicManager.Instance.matchType == MatchType.Event)
                        {
                            EventResponseBase eventData = PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex];
                            if (eventData.extra.haveClub)
                            {
                                // List.Find returns null when nothing matches, so the club and its
                                // ClubHomeLogo banner must exist in the event data.
                                image.sprite = eventData.fullInfo.Clubs.Find(x => x.Id == homeTeamId).banners.Find(x => x.type == EventImageType.ClubHomeLogo).sprite;
                            }
                            else
                            {
                                postFix = TeamsList.IsInLeague(LeagueType.National, homeTeamId) ? string.Empty : "_Home";
                                image.sprite = Resources.Load<Sprite>("Flags/" + TeamsList.GetTeamData(homeTeamId).TeamName + postFix);
                            }
                        }
                        else
                        {
                            postFix = TeamsList.IsInLeague(LeagueType.National, homeTeamId) ? string.Empty : "_Home";
                            image.sprite = Resources.Load<Sprite>("Flags/" + TeamsList.GetTeamData(homeTeamId).TeamName + postFix);
                        }
                        GetComponentInChildren<Rotate>().gameObject.GetComponent<SpriteRenderer>().color = Color.white;
                    }
                    else
                    {
                        if (PublicManager.Instance.matchType == MatchType.Event)
                        {
                            EventResponseBase eventData = PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex];
                            if (eventData.extra.haveClub)
                            {
                                // Away art uses the club's ClubAwayLogo, or the "_Away" flag
                                // suffix, only when both sides have the same id. Otherwise it uses
                                // the home logo or the "_Home" suffix. National-league teams take
                                // no suffix.
                                if (awayTeamId == homeTeamId)
                                {
                                    image.sprite = eventData.fullInfo.Clubs.Find(x => x.Id == awayTeamId).banners.Find(x => x.type == EventImageType.ClubAwayLogo).sprite;
                                }
                                else
                                {
                                    image.sprite = eventData.fullInfo.Clubs.Find(x => x.Id == awayTeamId).banners.Find(x => x.type == EventImageType.ClubHomeLogo).sprite;
                                }
                            }
                            else
                            {
                                postFix = TeamsList.IsInLeague(LeagueType.National, awayTeamId) ? string.Empty : awayTeamId == homeTeamId ? "_Away" : "_Home";
                                image.sprite = Resources.Load<Sprite>("Flags/" + TeamsList.GetTeamData(awayTeamId).TeamName + postFix);
                            }
                        }
                        else
                        {

                            postFix = TeamsList.IsInLeague(LeagueType.National, awayTeamId) ? string.Empty : awayTeamId == homeTeamId ? "_Away" : "_Home";
                            image.sprite = Resources.Load<Sprite>("Flags/" + TeamsList.GetTeamData(awayTeamId).TeamName + postFix);
                        }
                        GetComponentInChildren<Rotate>().gameObject.GetComponent<SpriteRenderer>().color = new Color(.81f, .81f, .81f, .49f);
                    }
                }
                else
                {
                    if (PublicManager.Instance.MySide == Side.AwayTeam)
                    {
                        if (PublicManager.Instance.matchType == MatchType.Event)
                        {
                            EventResponseBase eventData = PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex];
                            if (eventData.extra.haveClub)
                            {
                                image.sprite = eventData.fullInfo.Clubs.Find(x => x.Id == homeTeamId).banners.Find(x => x.type == EventImageType.ClubHomeLogo).sprite;
                            }
                            else
                            {
                                postFix = TeamsList.IsInLeague(LeagueType.National, homeTeamId) ? string.Empty : "_Home";
                                image.sprite = Resources.Load<Sprite>("Flags/" + TeamsList.GetTeamData(homeTeamId).TeamName + postFix);
                            }
                        }
                        else
                        {
                            postFix = TeamsList.IsInLeague(LeagueType.National, homeTeamId) ? string.Empty : "_Home";
                            image.sprite = Resources.Load<Sprite>("Flags/" + TeamsList.GetTeamData(homeTeamId).TeamName + postFix);
                        }
                        GetComponentInChildren<Rotate>().gameObject.GetComponent<SpriteRenderer>().color = Color.white;

                    }
                    else
                    {
                        if (PublicManager.Instance.matchType == MatchType.Event)
                        {
                            EventResponseBase eventData = PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex];
                            if (eventData.extra.haveClub)
                            {
                                if (awayTeamId == homeTeamId)
                                {
                                    image.sprite = eventData.fullInfo.Clubs.Find(x => x.Id == awayTeamId).banners.Find(x => x.type == EventImageType.ClubAwayLogo).sprite;
                                }
                                else
                                {
                                    image.sprite = eventData.fullInfo.Clubs.Find(x => x.Id == awayTeamId).banners.Find(x => x.type == EventImageType.ClubHomeLogo).sprite;
                                }
                            }
                            else
                            {
                                postFix = TeamsList.IsInLeague(LeagueType.National, awayTeamId) ? string.Empty : awayTeamId == homeTeamId ? "_Away" : "_Home";
                                image.sprite = Resources.Load<Sprite>("Flags/" + TeamsList.GetTeamData(awayTeamId).TeamName + postFix);
                            }
                        }
                        else
                        {

                            postFix = TeamsList.IsInLeague(LeagueType.National, awayTeamId) ? string.Empty : awayTeamId == homeTeamId ? "_Away" : "_Home";
                            image.sprite = Resources.Load<Sprite>("Flags/" + TeamsList.GetTeamData(awayTeamId).TeamName + postFix);
                        }
                        GetComponentInChildren<Rotate>().gameObject.GetComponent<SpriteRenderer>().color = new Color(.81f, .81f, .81f, .49f);
                    }
                }
            }
            aspeed = 0;
            // Outside the tutorial, an away-side local player gets the sprite's z scale negated
            // each time the piece is enabled.
            if (PublicManager.Instance.matchType != MatchType.Tutorial && PublicManager.Instance.MySide == Side.AwayTeam)
            {
                image.transform.localScale = new Vector3(image.transform.localScale.x, image.transform.localScale.y, -1 * image.transform.localScale.z);
            }
        }
        #endregion


    }

    public void FixedUpdate()
    {
        // Move runs once per physics step, which matches the Time.fixedDeltaTime used in every
        // calculation.
        Move();
    }

    /// <summary>
    /// Returns radians in [-π, π]. atan2 of the cross length and the dot product gives the unsigned
    /// angle, and the sign comes from the cross product's projection on down. For example, (1,0,0)
    /// to (0,0,1) gives cross (0,-1,0) and +π/2. A zero vector gives 0.
    /// </summary>
    private float SignAngle(Vector3 n1, Vector3 n2)
    {
        var cross = Vector3.Cross(n1, n2);
        return Mathf.Atan2(Vector3.Magnitude(cross), Vector3.Dot(n1, n2))
       * Mathf.Sign(Vector3.Dot(cross, Vector3.down));
    }
    public void ReflectOnWall(Vector3 normal)
    {
        // Speed is scaled by 0.82 and then mirrored about normal, which Vector3.Reflect expects to
        // be unit length. For example, (0,0,-2) against normal (0,0,1) becomes (0,0,1.64).
        speed = Vector3.Reflect(speed * BallWallLostEpsilon, normal);
        if (number != 0)
        {
            // The spin uses the same form as a piece collision but with its sign negated, and it
            // is measured against the already reflected speed.
            aspeed += -(2 * Accelator.magnitude * Mathf.Sin(SignAngle(normal, speed))) / (radius);

        }
        else
        {
            aspeed += -(3 * Accelator.magnitude * Mathf.Sin(SignAngle(normal, speed))) / (2 * radius);
        }
    }
}
