/*
 * Chooses and plays one shot for a computer-controlled side in a puck-and-ball game. DummyBrain
 * samples target points along goal lines. For each point, BotBrain recursively builds chains in
 * which a puck strikes the ball, or strikes another puck that strikes the ball.
 * CircleTangentEngine supplies the contact geometry, IsCollisionCourseFree rejects blocked paths
 * and GetHitPowerByX estimates each leg's power. If no attack is cheap enough, GetDefenceMoves
 * scores points inside the ball–goal-post triangle, then edge-line attacks and finally a random
 * shot serve as fallbacks. The chosen shot is played after two randomized DOTween delays through
 * ForceTest and PlayersController.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
/// <summary>
/// Scene references below must be assigned in the Inspector; DummyBrain and its helpers read them
/// without null checks.
/// </summary>
public class OpponentAI : MonoBehaviour
{
    //Get point line of reflection puck gets when hits the ball
    public Player ball;
    public GameObject gA;
    public GameObject gB;
    public GameObject gC;
    public GameObject gD;
    public GameObject HitPoint;
    public GameObject puckHit1;
    public GameObject puckHit2;
    /// <summary>
    /// Moved to each probed point by the Vector3 overload of IsCollisionCourseFree, since
    /// LineHelper ends are transforms; after a scan it sits at whichever point was checked last.
    /// </summary>
    public GameObject DeffenceTarget;
    /// <summary>
    /// Ends of the segment that GetAttackMoves samples for the first-choice attack targets.
    /// </summary>
    public GameObject leftGoalPostPosition;
    public GameObject rightGoalPostPosition;
    /// <summary>
    /// With BotRightGoalPostPosition and the ball, this forms the triangle GetDefenceMoves fills
    /// with candidate points; its z also sets how many rows are scanned.
    /// </summary>
    public GameObject BotLeftGoalPostPosition;
    public GameObject BotRightGoalPostPosition;
    /// <summary>
    /// Segments sampled for attack targets only when neither the main attack nor a defence was
    /// picked.
    /// </summary>
    public List<LineHelper> DefenceLine;
    public bool debugMode = true;
    /// <summary>
    /// Reset to false at the start of DummyBrain and set true only in the final delayed callback,
    /// just before PlayersController.OnShoot.
    /// </summary>
    public static bool botShooted = false;
    /// <summary>
    /// Aim noise in percent of a full turn, 3.6 degrees per percent; must not be negative, since
    /// System.Random.Next throws when its lower bound exceeds the upper.
    /// </summary>
    public int angleTolorancePercent;
    System.Random random = new System.Random();

    /// <summary>
    /// One link of a shot chain: hitPlayer must be driven toward targetPos, and each child in
    /// validAssailant is a puck that can do that by striking it; the root link has the ball as
    /// hitPlayer.
    /// </summary>
    public class Attack
    {
        public Player hitPlayer; //player that going to hit the ball
        public List<Attack> validAssailant; //list of playrs can hit the start point
        public List<Attack> lockedAssailants; //in this valinble save every shoot that BEFORE occur (for save mark a player for has a shooted (for destroid infinit loop))
        /// <summary>
        /// For a child link this is the striker's position moved 10 × shootDirection toward its
        /// contact on the previous hitPlayer.
        /// </summary>
        public Vector3 targetPos;
        /// <summary>
        /// Vector returned by CircleTangentEngine, puck rim point minus ball contact point;
        /// DummyBrain turns it into the aim angle.
        /// </summary>
        public Vector3 shootDirection;
        /// <summary>
        /// Sum of travel distances along the chain, starting with the ball-to-target distance; its
        /// inverse scales the final weight.
        /// </summary>
        public float distanceWeight;
        public float shootAngle;
        /// <summary>
        /// Cut angle in degrees from CircleTangentEngine; 0 at the root.
        /// </summary>
        public float hitAngle;

        /// <summary>
        /// Running power total for the whole chain in GetHitPowerByX units; DummyBrain rejects
        /// attacks at 1200 or more.
        /// </summary>
        public float minForceNeeded;
        public int depthOfChain;
        //rezults
        public bool canGoal;
        /// <summary>
        /// Set true only on chain ends whose striker is numbered 6 to 10, the only links added to
        /// the result list.
        /// </summary>
        public bool isValidAttack;
        public float weight;
    }
    /// <summary>
    /// A candidate block: defencePlayer is sent to defencePos, a grid point inside the
    /// ball–goal-post triangle.
    /// </summary>
    class Defence
    {
        public Player defencePlayer;
        public Vector3 defencePos;
        /// <summary>
        /// Player position minus defencePos, the same sign convention as Attack.shootDirection.
        /// </summary>
        public Vector3 shootDirection;
        public float shootAngle;

        public float minForceNeeded;
        /// <summary>
        /// Its inverse scales the weight, so blocks close to the ball rank higher.
        /// </summary>
        public float distanceToBall;
        //rezults
        public float weight;
    }
    
    /// <summary>
    /// |v0.x|·√(1+(z/x)²) equals the planar speed |v0|, so this is the time for constant
    /// deceleration friction to bring that speed down to epsilon. Example: v0 = (3,0,4), epsilon 1,
    /// friction 2 gives (5 − 1) / 2 = 2.
    /// </summary>
    float GetStopTimeByX(float friction, Vector3 v0, float epsilon)
    {
        float angle = v0.z / v0.x;
        return Mathf.Abs((Mathf.Abs(v0.x) * Mathf.Sqrt(1 + angle * angle) - epsilon) / friction);
    }
    /// <summary>
    /// Same stop time expressed through the z component: |v0.z|·√(1+a²)/|a| is again |v0|, so for a
    /// positive slope a the result matches GetStopTimeByX.
    /// </summary>
    float GetStopTimeByZ(float friction, Vector3 v0, float epsilon)
    {
        float angle = v0.z / v0.x;
        return (Mathf.Abs(v0.z) * Mathf.Sqrt(1 + angle * angle) - epsilon * angle) / (friction * Mathf.Abs(angle));
    }
    /// <summary>
    /// Predicts where a body sliding from p0 with velocity v0 comes to rest. ax works out to
    /// −friction·v0.x/|v0|, each coordinate follows ½·a·t² + v0·t + p0, and the result is flattened
    /// to y = 0.
    /// </summary>
    Vector3 GetStopPosition(float friction, Vector3 v0, Vector3 p0, float epsilon)
    {
        float angle = v0.z / v0.x;
        float ax = -friction * v0.x / (Mathf.Abs(v0.x) * Mathf.Sqrt(1 + angle * angle));
        float az = -friction * Mathf.Abs(angle) * v0.z / Mathf.Sqrt(1 + angle * angle);
        float tx = GetStopTimeByX(friction, v0, epsilon);
        float tz = GetStopTimeByX(friction, v0, epsilon);
        float x = 0.5f * ax * tx * tx + v0.x * tx + p0.x;
        float y = 0f;
        float z = 0.5f * az * tz * tz + v0.z * tz + p0.z;
        return new Vector3(x, y, z);
    }
    /// <summary>
    /// Power needed to send a body from p0 so it still moves at epsilon when its x reaches p1. From
    /// v² = epsilon² + 2·friction·d, with path length d = |p0.x − p1.x|·√(1+a²), re is the x share
    /// of that speed; the branch only makes the x distance positive. Callers pass a 0.01-long
    /// direction, so dividing by v0.x gives 100·|v|. Example: friction 0.5, a pure x shot over 4
    /// units, epsilon 0.03: √4.0009 ≈ 2.0, over 0.01 is about 200.
    /// </summary>
    float GetHitPowerByX(float friction, Vector3 p0, Vector3 p1, Vector3 v0, float epsilon)
    {
        float angle = v0.z / v0.x;
        float sqrtOfAng = Mathf.Sqrt(1 + angle * angle);
        float sqrtOfAngSqrt = sqrtOfAng * sqrtOfAng;
        float re = 0f;
        if (p0.x > p1.x)
            re = Mathf.Sqrt((Mathf.Pow(epsilon, 2) + 2 * sqrtOfAng * friction * (p0.x - p1.x)) / sqrtOfAngSqrt);
        else
            re = Mathf.Sqrt((Mathf.Pow(epsilon, 2) - 2 * sqrtOfAng * friction * (p0.x - p1.x)) / sqrtOfAngSqrt);
        float rez = angle * re;
        return Mathf.Abs(new Vector3(re, 0, rez).x / v0.x);
    }
    /// <summary>
    /// Radian angle from atan2(|n1×n2|, n1·n2), accurate near 0 and π. It is negative when the
    /// cross product points up (+y), otherwise positive, parallel vectors included, since
    /// Mathf.Sign(0) is 1.
    /// </summary>
    float SignAngle(Vector3 n1, Vector3 n2)
    {
        return (Mathf.Atan2(Vector3.Magnitude(Vector3.Cross(n1, n2)), Vector3.Dot(n1, n2)) * Mathf.Sign(Vector3.Dot(Vector3.Cross(n1, n2), Vector3.down)));
    }
    /// <summary>
    /// Works in the XZ plane with circle A as the puck and circle B as the ball. It returns k2 −
    /// k1, where k1 is the ball rim point opposite targePos and k2 a point on the puck rim, and
    /// writes the cut angle in degrees to hitPointVector. A zero vector means the puck is not
    /// behind the ball relative to the target, and hitPointVector is then left unchanged.
    /// </summary>
    Vector3 CircleTangentEngine(Vector3 puckPos, Vector3 ballPos, Vector3 targePos, float puckRadius, float ballRadius, ref float hitPointVector)
    {
        float puckY = puckPos.z; //A y
        float puckX = puckPos.x; // A x
        float ballY;
        float ballX;
        float puckR = puckRadius; //r of inital circle (A)
        ballY = ballPos.z; // B y
        ballX = ballPos.x; // B x
        float ballR = ballRadius; //r of circle we wanna tangent to it (B)
        Vector3 pointP;
        Vector3 pointPinit;
        Vector3 pointQ;
        Vector3 pointQinit;
        Vector3 targetPoint;
        Vector3 validPoint;
        Vector3 hitPoint;
        Vector3 hitPointinit;
        float angle1;
        float angle2;
        // (MN, MM) is the internal centre of similitude, where the inner common tangents cross: it
        // divides puck→ball in the ratio puckR : ballR, so equal radii give the midpoint.
        float MM = (ballY * puckR + puckY * ballR) / (puckR + ballR);
        float MN = (ballX * puckR + puckX * ballR) / (puckR + ballR);

        float dTM = Mathf.Pow(MM - puckY, 2) + Mathf.Pow(MN - puckX, 2);
        pointQ = new Vector3(MN, 0, MM);
        // Tangent points from outside point M to a circle: C + r²·(M−C)/d² ±
        // r·√(d²−r²)·perp(M−C)/d². Ax and Bx hold z while Ay and By hold x, matching how the
        // vectors are built.
        float sqrtPointP = dTM - puckR * puckR;
        float Ax = (Mathf.Pow(puckR, 2) * (MM - puckY) + puckR * (MN - puckX) * Mathf.Sqrt(sqrtPointP)) / dTM + puckY;
        float Ay = (Mathf.Pow(puckR, 2) * (MN - puckX) - puckR * (MM - puckY) * Mathf.Sqrt(sqrtPointP)) / dTM + puckX;
        pointPinit = new Vector3(Ay, 0, Ax);

        float Bx = (Mathf.Pow(puckR, 2) * (MM - puckY) - puckR * (MN - puckX) * Mathf.Sqrt(sqrtPointP)) / dTM + puckY;
        float By = (Mathf.Pow(puckR, 2) * (MN - puckX) + puckR * (MM - puckY) * Mathf.Sqrt(sqrtPointP)) / dTM + puckX;
        pointP = new Vector3(By, 0, Bx);

        // The same construction for the ball circle yields pointQinit and pointQ.
        float dTN = Mathf.Pow(MM - ballY, 2) + Mathf.Pow(MN - ballX, 2);
        float sqrtPointQ = dTN - ballR * ballR;
        float Cx = (Mathf.Pow(ballR, 2) * (MM - ballY) + ballR * (MN - ballX) * Mathf.Sqrt(sqrtPointQ)) / dTN + ballY;
        float Cy = (Mathf.Pow(ballR, 2) * (MN - ballX) - ballR * (MM - ballY) * Mathf.Sqrt(sqrtPointQ)) / dTN + ballX;
        pointQinit = new Vector3(Cy, 0, Cx);

        float Dx = (Mathf.Pow(ballR, 2) * (MM - ballY) - ballR * (MN - ballX) * Mathf.Sqrt(sqrtPointQ)) / dTN + ballY;
        float Dy = (Mathf.Pow(ballR, 2) * (MN - ballX) + ballR * (MM - ballY) * Mathf.Sqrt(sqrtPointQ)) / dTN + ballX;
        pointQ = new Vector3(Dy, 0, Dx);

        Vector3 k1 = Vector3.zero;
        Vector3 k2 = Vector3.zero;
        float slop;
        // Rim points on the line from the ball to targePos; when that line runs along x (equal z)
        // they are ball.x ± ballR.
        if(ballPos.z - targePos.z==0)
        {
            hitPointinit = new Vector3(ballR + ballPos.x, 0, ballPos.z);
            hitPoint = new Vector3(-ballR + ballPos.x, 0, ballPos.z);
            slop = float.PositiveInfinity;
        }
        else
        {
            // ifInf is dx/dz of that line; offsetting z by ±ballR/√(s²+1) and x by s times that
            // keeps the offset length at ballR. Example: s = 0 gives (ball.x, ball.z ± ballR).
            float ifInf = (ballPos.x - targePos.x) / (ballPos.z - targePos.z);
            slop = ifInf;
            hitPointinit = new Vector3(ifInf * Mathf.Sqrt(Mathf.Pow(ballR, 2) / (ifInf * ifInf + 1)) + ballPos.x,0, Mathf.Sqrt(Mathf.Pow(ballR, 2) / (ifInf * ifInf + 1)) + ballPos.z);
            hitPoint = new Vector3(ifInf * (-Mathf.Sqrt(Mathf.Pow(ballR, 2) / (ifInf * ifInf + 1))) + ballPos.x,0, -Mathf.Sqrt(Mathf.Pow(ballR, 2) / (ifInf * ifInf + 1)) + ballPos.z);
        }
        // k1 is the rim point nearer the puck, the side a strike must hit to drive the ball toward
        // targePos.
        if (Vector3.Distance(puckPos, hitPointinit) > Vector3.Distance(puckPos, hitPoint))
            k1 = hitPoint;
        else
            k1 = hitPointinit;
        // Proceeds only when both ball tangent points lie farther from the puck than k1 and the
        // angle at the ball between target and puck exceeds 90°, so the puck sits behind the ball
        // as seen from the target.
        if (Vector3.Distance(puckPos, pointQinit) > Vector3.Distance(puckPos, k1) && Vector3.Distance(puckPos, pointQ) > Vector3.Distance(puckPos, k1) && Vector3.Angle(ballPos - targePos, ballPos - puckPos) > 90)
        {
            // angle2 is the turn at the ball centre from pointQ to k1; subtracting it from
            // pointP's heading around the puck rotates the puck's tangent direction by the same
            // amount.
            angle2 = Vector3.Angle((pointQ - ballPos), (k1 - ballPos)) * Mathf.Deg2Rad;
            angle1 = Mathf.Atan2(pointP.x - puckPos.x, pointP.z - puckPos.z) - angle2;
            float Tan = Mathf.Tan(angle1);
            // Two points at distance puckR from the puck along slope Tan (x per z); k2 is the one
            // nearer the ball.
            validPoint = new Vector3(Tan * Mathf.Sqrt(Mathf.Pow(puckR, 2) / (Tan * Tan + 1)) + puckPos.x, 0, Mathf.Sqrt(Mathf.Pow(puckR, 2) / (Tan * Tan + 1)) + puckPos.z);
            targetPoint = new Vector3(Tan * (-Mathf.Sqrt(Mathf.Pow(puckR, 2) / (Tan * Tan + 1))) + puckPos.x, 0, -Mathf.Sqrt(Mathf.Pow(puckR, 2) / (Tan * Tan + 1)) + puckPos.z);
            if (Vector3.Distance(ballPos, validPoint) > Vector3.Distance(ballPos, targetPoint))
                k2 = targetPoint;
            else
                k2 = validPoint;
            // 0 when the ball centre, k1 and k2 line up, i.e. a straight hit; it grows as the
            // strike becomes a cut.
            hitPointVector = 180 - Vector3.Angle(k1 - ballPos, k1 - k2);
        }
        else
        {
            // Zeroing k1 and k2 makes the result Vector3.zero, which BotBrain treats as no shot.
            Vector3 neutral = Vector3.zero;
            k2 = neutral;
            targetPoint = neutral;
            validPoint = neutral;
            k1 = neutral;
            pointQinit = neutral;
            pointQ = neutral;
            pointP = neutral;
            pointPinit = neutral;
            targePos = neutral;
        }
        return (k2 - k1);
    }
    /// <summary>
    /// Sweeps the assailant→hitter line. A third player blocks it when its minimum_distance is
    /// below its radius plus the assailant's. Both end players are skipped by Number, so Numbers
    /// are expected to be unique.
    /// </summary>
    bool IsCollisionCourseFree(Player assailant, Player hitter)
    {
        LineHelper required = new LineHelper();
        required.From = assailant.transform;
        required.To = hitter.transform;
        foreach (Player item in PlayersController.Instance.Players)
        {
            if (assailant.Number != item.Number && hitter.Number != item.Number && Mathf.Abs(required.minimum_distance(item)) < (item.Radius + assailant.Radius))
                return false;
        }
        return true;
    }
    /// <summary>
    /// Same sweep toward a bare point, done by moving DeffenceTarget there first. Only the
    /// assailant is excluded, so any other entry in Players can block.
    /// </summary>
    bool IsCollisionCourseFree(Player assailant, Vector3 targetPoint)
    {
        LineHelper required = new LineHelper();
        DeffenceTarget.transform.position = targetPoint;
        required.From = assailant.transform;
        required.To = DeffenceTarget.transform;
        foreach (Player item in PlayersController.Instance.Players)
        {
            if (assailant.Number != item.Number && Mathf.Abs(required.minimum_distance(item)) < (item.Radius + assailant.Radius))
                return false;
        }
        return true;
    }
    /// <summary>
    /// Depth-first expansion of one chain link. Each player not yet in this chain is tested as a
    /// striker of attack.hitPlayer. Strikers numbered 6 to 10 finish the chain and are scored into
    /// aptAttacks; any other usable striker becomes the next hitPlayer and is expanded recursively.
    /// Because each chain locks its strikers, depth is bounded by the number of players.
    /// </summary>
    void BotBrain(Attack attack, List<Attack> aptAttacks)
    {
        float v1 = 0f;
        foreach (Player item in PlayersController.Instance.Players)
        {
            // Checks lockedAssailants by hitPlayer, so a player cannot appear twice in one chain
            // and the recursion cannot loop.
            if (attack.lockedAssailants.Find(cx => cx.hitPlayer == item) == null)
            {
                Vector3 v = CircleTangentEngine(item.transform.position, attack.hitPlayer.transform.position, attack.targetPos, item.Radius, attack.hitPlayer.Radius, ref v1);
                if (IsCollisionCourseFree(item, attack.hitPlayer) && v != Vector3.zero)
                {
                    Attack tempAttack = new Attack();
                    tempAttack.hitPlayer = item;
                    tempAttack.shootDirection = v;
                    tempAttack.hitAngle = v1;
                    // Turns the tangent vector into a heading in degrees and back into a 0.01-long
                    // direction whose slope GetHitPowerByX needs.
                    tempAttack.shootAngle = 180 - SignAngle(v, Vector3.back) * Mathf.Rad2Deg;
                    Vector3 force = new Vector3(-Mathf.Sin(((tempAttack.shootAngle - 180) * (Mathf.Deg2Rad))), 0, Mathf.Cos(((tempAttack.shootAngle - 180) * (Mathf.Deg2Rad))))/100;
                    // Adds hitPlayer's own travel power divided by cos(hitAngle), since a cut
                    // passes on less of the strike: 200 at a 60° cut becomes 400.
                    float chainForce = attack.minForceNeeded;
                    if (attack.hitPlayer.Number != 0)
                    {
                        chainForce += (GetHitPowerByX(attack.hitPlayer.friction, attack.hitPlayer.transform.position, attack.targetPos, force, 0.03f)) / Mathf.Cos((tempAttack.hitAngle) * Mathf.Deg2Rad);
                    }
                    else
                    {
                        chainForce += (GetHitPowerByX(attack.hitPlayer.friction, attack.hitPlayer.transform.position, attack.targetPos, force, 0.03f)) / Mathf.Cos((tempAttack.hitAngle) * Mathf.Deg2Rad);
                    }
                    tempAttack.depthOfChain = attack.depthOfChain + 1;
                    tempAttack.distanceWeight = attack.distanceWeight + Vector3.Distance(item.transform.position, attack.hitPlayer.transform.position);
                    // A point 10 × v from the striker toward its contact on hitPlayer; whoever
                    // strikes this puck next must drive it along that line.
                    tempAttack.targetPos = -v * 10 + item.transform.position;
                    // Copies the list so sibling branches keep separate locks, then locks this
                    // link.
                    tempAttack.lockedAssailants = new List<Attack>(attack.lockedAssailants);
                    tempAttack.lockedAssailants.Add(tempAttack);
                    attack.validAssailant.Add(tempAttack);
                    tempAttack.canGoal = attack.canGoal;
                    // Strikers numbered 6 to 10 end the chain: their own travel to hitPlayer is
                    // added and the chain is scored.
                    if (item.Number >= 6 && item.Number <= 10)
                    {
                        tempAttack.minForceNeeded = chainForce + GetHitPowerByX(item.friction, item.transform.position, attack.hitPlayer.transform.position, force, 0.03f);
                        tempAttack.validAssailant = null; //for push GC
                        tempAttack.isValidAttack = true;
                        // Multiplies 1/depth, 15/hitAngle, 1/(ceil(arrow scale ÷ max scale) + 1),
                        // 1 or 0.2 for canGoal, and 1/total distance. Example: depth 1, a 30° cut
                        // (0.5), arrow ratio 0.8 (ceil 1, so 0.5), canGoal (1) and distance 5
                        // (0.2) give 0.05.
                        tempAttack.weight = (1f / tempAttack.depthOfChain) * (15f / tempAttack.hitAngle) * (1f / (Mathf.CeilToInt((PlayersController.Instance.GetArrowScaleByPower(tempAttack.minForceNeeded) / PlayersController.Instance.ArrowController.arrowMaxScale)) + 1)) * (tempAttack.canGoal ? 1 : 0.2f) * (1f / tempAttack.distanceWeight);
                        aptAttacks.Add(tempAttack);
                        continue;
                    }
                    // Any other striker must itself be hit, so it becomes the next link carrying
                    // the running power.
                    tempAttack.validAssailant = new List<Attack>();
                    tempAttack.isValidAttack = false;
                    tempAttack.minForceNeeded = chainForce;
                    tempAttack.weight = 0;
                    BotBrain(tempAttack, aptAttacks);
                }
            }
        }
    }
    /// <summary>
    /// Builds 2^level + 1 evenly spaced target points from From, seeds a root Attack with the ball
    /// for each and expands it with BotBrain. Results are appended to aptAttacks, which is also
    /// returned, so callers can accumulate across calls.
    /// </summary>
    List<Attack> GetAttackMoves(int level, Vector3 From, Vector3 To, List<Attack> aptAttacks)
    {
        int XLevel = (int)Mathf.Pow(2, level);
        Vector3 DifPerLevel = (To - From) / Mathf.Pow(2, level);

        // Steps along one axis only, the first of x, y, z whose per-step difference is non-zero.
        // Example: level 3 from (-1,0,5) to (1,0,5) gives 0.25 steps in x and 9 points. If From
        // equals To, the default steps 1 unit along +z.
        float magnitude = 1f;
        Vector3 direction = Vector3.forward;
        if (DifPerLevel.x != 0)
        {
            magnitude = DifPerLevel.x;
            direction = Vector3.right;
        }
        else if (DifPerLevel.y != 0)
        {
            magnitude = DifPerLevel.y;
            direction = Vector3.up;
        }
        else if (DifPerLevel.z != 0)
        {
            magnitude = DifPerLevel.z;
            direction = Vector3.forward;
        }

        List<Attack> temp = new List<Attack>(XLevel + 1);
        for (int i = 0; i <= XLevel; i++)
        {
            Vector3 targetPoint = (From + (magnitude * i * direction));
            Attack inital = new Attack();
            inital.depthOfChain = 0;
            inital.distanceWeight = Vector3.Distance(ball.transform.position, targetPoint);
            inital.hitAngle = 0;
            inital.hitPlayer = ball;
            inital.lockedAssailants = new List<Attack>();
            inital.shootAngle = 0;
            inital.shootDirection = Vector3.zero;
            inital.targetPos = targetPoint;
            inital.validAssailant = new List<Attack>();
            inital.lockedAssailants.Add(inital);

            // Every chain grown from this root inherits this flag.
            inital.canGoal = IsCollisionCourseFree(ball, targetPoint);
            inital.isValidAttack = false;
            inital.minForceNeeded = 0;
            inital.weight = 0;

            temp.Add(inital);
            BotBrain(temp[i], aptAttacks);
        }

        return aptAttacks;
    }
    /// <summary>
    /// Barycentric test: solves P − A = u·(C − A) + v·(B − A); P is inside or on an edge when u, v
    /// ≥ 0 and u + v ≤ 1.
    /// </summary>
    bool IsInTriangle(Vector3 A,Vector3 B,Vector3 C,Vector3 P)
    {
        Vector3 v0 = C - A;
        Vector3 v1 = B - A;
        Vector3 v2 = P - A;

        float dot00 = Vector3.Dot(v0, v0);
        float dot01 = Vector3.Dot(v0, v1);
        float dot02 = Vector3.Dot(v0, v2);
        float dot11 = Vector3.Dot(v1, v1);
        float dot12 = Vector3.Dot(v1, v2);

        float invDenom = 1 / (dot00 * dot11 - dot01 * dot01);
        float u = (dot11 * dot02 - dot01 * dot12) * invDenom;
        float v = (dot00 * dot12 - dot01 * dot02) * invDenom;

        return (u >= 0) && (v >= 0) && (u + v <= 1);
    }
    /// <summary>
    /// Keeps P's y and z and moves x onto the line through A and B at z = P.z. Example: A =
    /// (0,0,0), B = (2,0,4), P.z = 2 gives x = 1.
    /// </summary>
    Vector3 SetPointInLine(Vector3 A, Vector3 B, Vector3 P)
    {
        float slope = (A.z - B.z) / (A.x - B.x);
        float x = ((P.z - A.z) / slope) + A.x;
        return new Vector3(x, P.y, P.z);
    }
    float TriangleArea(Vector3 A, Vector3 B, Vector3 C)
    {
        return Vector3.Cross(A - B, A - C).magnitude / 2f;
    }
    /// <summary>
    /// Scans rows spaced zStep out from the ball. Each row starts on the ball–left-post edge and
    /// steps right by xStep while inside the triangle. At each point, players at indices 5 to 9
    /// with a clear path become candidates.
    /// </summary>
    List<Defence> GetDefenceMoves(float xStep,float zStep)
    {
        Player temp;
        List<Defence> defencesList = new List<Defence>();
        // Floored z distance from ball to left post over zStep; 1 unit at 0.05 gives 20 rows.
        int zLength = Mathf.FloorToInt((Mathf.Abs(BotLeftGoalPostPosition.transform.position.z - ball.transform.position.z) / zStep));
        // Reference area for the weight; a point's own triangle with the posts shrinks toward 0 as
        // it nears the goal line.
        float priArea = TriangleArea(BotLeftGoalPostPosition.transform.position, BotRightGoalPostPosition.transform.position, ball.transform.position);
        for(int i=1;i<=zLength;i++)
        {
            Vector3 pos = ball.transform.position + (i * (zStep * Vector3.forward));
            
            // Snaps the row start onto the ball–left-post edge so the inner loop begins at the
            // triangle's border.
            pos = SetPointInLine(ball.transform.position, BotLeftGoalPostPosition.transform.position, pos);
            for (;IsInTriangle(ball.transform.position, BotLeftGoalPostPosition.transform.position, BotRightGoalPostPosition.transform.position, pos);pos = pos + (Vector3.right*xStep))
            {
                // Indices 5 to 9 of Players, the same range as the random fallback in DummyBrain.
                for (int j = 5;j < 10;j++)
                {
                    temp = PlayersController.Instance.Players[j];
                    if (IsCollisionCourseFree(temp,pos))
                    {
                        Defence tempDefence = new Defence();
                        
                        tempDefence.defencePlayer = temp;
                        tempDefence.defencePos = pos;
                        tempDefence.shootDirection = temp.transform.position - pos;
                        tempDefence.shootAngle = 180 - SignAngle(tempDefence.shootDirection, Vector3.back) * Mathf.Rad2Deg;
                        Vector3 force = new Vector3(-Mathf.Sin((tempDefence.shootAngle - 180) * (Mathf.Deg2Rad)), 0, Mathf.Cos((tempDefence.shootAngle - 180) * (Mathf.Deg2Rad))) / 100;
                        tempDefence.minForceNeeded = GetHitPowerByX(temp.friction, temp.transform.position, pos, force, 0.03f);
                        tempDefence.distanceToBall = Vector3.Distance(pos, ball.transform.position);
                        
                        float seconderyArea = TriangleArea(BotLeftGoalPostPosition.transform.position, BotRightGoalPostPosition.transform.position, pos);
                        // Multiplies the arrow-scale factor used for attacks, the area ratio and
                        // 1/distance to the ball, so low-power blocks near the ball rank first.
                        tempDefence.weight = (1f / (Mathf.CeilToInt((PlayersController.Instance.GetArrowScaleByPower(tempDefence.minForceNeeded) / PlayersController.Instance.ArrowController.arrowMaxScale)) + 1)) * (seconderyArea / priArea) * (1 / tempDefence.distanceToBall);
                        defencesList.Add(tempDefence);
                    }
                }
            }
        }
        return defencesList;
    }
    /// <summary>
    /// Picks and plays one shot per call: goal-line attack, then defence, then DefenceLine attacks,
    /// then a random shot. The shot itself happens later in tween callbacks, after this method
    /// returns.
    /// </summary>
    public void DummyBrain()
    {
        Player selectedPuck = null;
        botShooted = false;
        Vector3 shootDirection = Vector3.zero;
        float appliedPower = 0f;
        List<Attack> atassAtacks = new List<Attack>();
        List<Attack> aptAttacks = new List<Attack>();
        Attack bestAttack = null;
        Defence bestDefence = null;
        Attack bestCornerAttack = null;
        #region attackMoves
        // Level 3 gives 9 target points between the posts.
        List<Attack> aptAttacks1 = GetAttackMoves(3, leftGoalPostPosition.transform.position, rightGoalPostPosition.transform.position, atassAtacks);
        if (aptAttacks1.Count > 0)
        {
            // Next's upper bound is exclusive, so 10 candidates draw 0–2 and take one of the top
            // three; with 1 or 2 candidates the best is always taken.
            int ind1 = random.Next(0, Mathf.Min(aptAttacks1.Count - 1, 3));
            bestAttack = aptAttacks1.OrderByDescending(item => item.weight).Skip(ind1).First();
        }
        #endregion
        #region defenceMoves
        // A 0.05-unit grid in both x and z.
        List<Defence> defends = GetDefenceMoves(0.05f, 0.05f);
        if (defends.Count > 0)
        {
            bestDefence = defends.OrderByDescending(item => item.weight).First();
        }
        #endregion
        // Attacks needing 1200 or more power give way to a defence.
        if ((bestAttack != null) && (bestAttack.minForceNeeded < 1200))
        {
            selectedPuck = bestAttack.hitPlayer;
            // Clamped to at least 40 and at most the arrow's maximum scale.
            appliedPower = Mathf.Clamp(bestAttack.minForceNeeded, 40, PlayersController.Instance.ArrowController.arrowMaxScale);
            shootDirection = bestAttack.shootDirection;
            Debug.Log("ATTACK");
        }
        if ((selectedPuck == null) && (bestDefence != null))
        {
            selectedPuck = bestDefence.defencePlayer;
            appliedPower = Mathf.Clamp(bestDefence.minForceNeeded, 40, PlayersController.Instance.ArrowController.arrowMaxScale);
            shootDirection = bestDefence.shootDirection;
            Debug.Log("Defence");
        }
        if (selectedPuck == null)
        {
            foreach (LineHelper lineHelper in DefenceLine)
            {
                // The same list is passed and reassigned, so candidates from every segment
                // accumulate before the best is taken.
                aptAttacks = GetAttackMoves(3, lineHelper.From.position, lineHelper.To.position, aptAttacks);
            }
            if (aptAttacks.Count > 0)
                bestCornerAttack = aptAttacks.OrderByDescending(item => item.weight).First();
            if (bestCornerAttack != null)
            {
                selectedPuck = bestCornerAttack.hitPlayer;
                appliedPower = Mathf.Clamp(bestCornerAttack.minForceNeeded, 40, PlayersController.Instance.ArrowController.arrowMaxScale);
                shootDirection = bestCornerAttack.shootDirection;
                Debug.Log("bestCornerAttack");
            }
        }
        if (selectedPuck == null)
        {
            // Integer Random.Range excludes its maximum, giving indices 5 to 9; the shot aims
            // straight at the ball with random power.
            selectedPuck = PlayersController.Instance.Players[UnityEngine.Random.Range(5, 10)];
            appliedPower = UnityEngine.Random.Range(40f, PlayersController.Instance.ArrowController.arrowMaxScale);
            shootDirection = ball.transform.position - selectedPuck.transform.position;
            Debug.Log("NONE");
        }

        // Same heading formula as Attack.shootAngle, then noise of angleTolorancePercent·3.6°; 5
        // gives −18° to +14.4°.
        selectedPuck.GetComponent<ForceTest>().alpha = -SignAngle(shootDirection, Vector3.back) * Mathf.Rad2Deg + 180;
        selectedPuck.GetComponent<ForceTest>().alpha += random.Next(-angleTolorancePercent, angleTolorancePercent) * 3.6f;
        float breakTime = 0f;
        // DOTween animates a throwaway float purely as a timer: 2.5–4.5 s before the arrow shows,
        // then 0.5–1.5 s before the shot. Each step checks GameFinished, so nothing plays after
        // the match ends.
        DOTween.To(() => breakTime, xx => breakTime = xx, 1f, UnityEngine.Random.Range(2.5f, 4.5f)).OnComplete(() =>
        {
            if (!NetworkManager.Instance.GameFinished)
            {
                selectedPuck.GetComponent<ForceTest>().Selected = true;
                // Passes Number − 1 as the arrow index.
                PlayersController.Instance.MoveArrow(selectedPuck.Number - 1, appliedPower, selectedPuck.GetComponent<ForceTest>().alpha);
                DOTween.To(() => breakTime, xx => breakTime = xx, 1f, UnityEngine.Random.Range(0.5f, 1.5f)).OnComplete(() =>
                {
                    if (!NetworkManager.Instance.GameFinished)
                    {
                        selectedPuck.GetComponent<ForceTest>().arrowScale = appliedPower;
                        selectedPuck.GetComponent<ForceTest>().Selected = false;
                        // botShooted becomes true only here, immediately before OnShoot.
                        botShooted = true;
                        PlayersController.Instance.OnShoot();
                    }
                });
            }
        });
        // Logs at selection time, seconds before the tweens fire the shot.
        Debug.Log(selectedPuck.name + " shot the ball with a power of " + appliedPower);
    }
}
