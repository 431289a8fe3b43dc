/*
 * Moves a projectile from its spawn point toward the to Transform along an arc and applies damage
 * once it is within one unit. Start caches the target's PlayerControl or Enemy depending on which
 * side fired, and BloodLoss uses that cached component. The to Transform must therefore carry the
 * script that matches the weapon's side.
 */
using System;
using UnityEngine;

public class Weapon : MonoBehaviour
{
    public bool isPlayerWeapon;
    public bool isEnemyWeapon;

    public float speed;
    public Transform from;
    public Transform to;
    private float Y;
    private float X;

    private float mFloat;
    private float distanceToTarget;

    private Enemy enemy;
    private PlayerControl playerControl;

    public ScoreTextController scoreTextController;

    void Start()
    {
        Y = UnityEngine.Random.Range(2f, 2f);
        X = UnityEngine.Random.Range(-.5f, .5f);

        // This launch distance is the reference for the arc: the upward tilt in Move shrinks as
        // the remaining distance falls relative to it.
        distanceToTarget = Vector3.Distance(this.transform.position, to.transform.position);

        if (isEnemyWeapon)
        {
            playerControl = to.GetComponent<PlayerControl>();
        }
        else if(isPlayerWeapon)
        {
            enemy = to.GetComponent<Enemy>();
        }
    }

    void Update()
    {
        Move();
    }

    void Move()
    {
        if(to == null)
        {
            Destroy(gameObject);
            return;
        }

        var target = to.position + new Vector3(0f, 4f, 0f);

        transform.LookAt(to.transform);

        // The weight runs from 45 at launch toward 0 near the point 4 units above the target.
        // Halfway there it is 22.5, pitching the nose up 22.5° from the direct line, and the clamp
        // caps the tilt at 42°.
        var weight = Mathf.Min(1f, Vector3.Distance(transform.position, target) / distanceToTarget) * 45f;
        transform.rotation = transform.rotation * Quaternion.Euler(Mathf.Clamp(-weight, -42f, 0f), 0f, 0f);

        var distance = Vector3.Distance(transform.position, to.transform.position);

        if (distance < 1f)
        {
            BloodLoss();
        }

        // The step is capped at the remaining distance so a fast projectile cannot overshoot the
        // target in a single frame.
        transform.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, distance));
    }

    void BloodLoss()
    {
        // Destroy only takes effect at the end of the frame, so the damage calls below still run.
        Destroy(gameObject);

        if(isPlayerWeapon)
        {
            enemy.LossBlood();
        }
        else if(isEnemyWeapon)
        {
            // An enemy shot deals the shooter's damage value; if the shooter was destroyed while
            // the shot was in flight, no damage is applied.
            if (from != null)
                playerControl.LossBlood(from.GetComponent<Enemy>().damage);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (isPlayerWeapon)
        {
            if (other.CompareTag("Player"))
            {

            }
        }
        else if(isEnemyWeapon)
        {
            if (other.CompareTag("Enemy"))
            {

            }
        }
    }
}
