using System.Collections;
using UnityEngine;

/// <summary>
/// Skills of a creature: divide, shot and teleport, each with its cooldown. The human player spends
/// one of its shots or teleports on each use, unless they are infinite; bots don't count them.
/// </summary>
public class SkillsController : MonoBehaviour
{
    public Divide divide;
    public Shot shot;
    public Teleport teleport;

    // Живая часть-выстрел
    [HideInInspector] public GameObject subPart;

    private PlayerControl playerControl;
    private bool isPlayer;

    private void Awake()
    {
        playerControl = GetComponent<PlayerControl>();
        isPlayer = !playerControl.isBot;

        divide.isAvailable = true;
        shot.isAvailable = true;
        teleport.isAvailable = true;

        // The player's skills use the play screen's buttons, which a new player finds enabled.
        if (isPlayer)
        {
            divide.button = InterfaceController.instance.divideButton;
            shot.button = InterfaceController.instance.shotButton;
            teleport.button = InterfaceController.instance.teleportButton;

            SetButtonState(divide, true);
            SetButtonState(shot, true);
            SetButtonState(teleport, true);
        }
    }

    public void UseDivide()
    {
        if (!divide.isAvailable || playerControl.mass < divide.minMass || playerControl.partOfMe != null)
        {
            return;
        }

        playerControl.Divide();

        // The part appears behind the creature and is pushed further away.
        GameObject part = playerControl.partOfMe;
        Vector3 pushDirection = (part.transform.position - transform.position).normalized;
        part.GetComponent<Rigidbody2D>().AddForce(pushDirection * divide.divideForce, ForceMode2D.Impulse);

        StartCoroutine(Cooldown_Proc(divide));
    }

    public void UseShot()
    {
        if (!shot.isAvailable)
        {
            return;
        }

        if (isPlayer)
        {
            GameManager gameManager = GameManager.instance;
            if (!GameManager.infShots)
            {
                if (gameManager.shootCount <= 0)
                {
                    return;
                }
                gameManager.shootCount--;
                PlayerPrefs.SetInt("Shot", gameManager.shootCount);
            }
            gameManager.managers.iController.ApplySkillsCount();
        }

        Vector3 direction = GetDirection();
        GameObject part = Instantiate(shot.pref, transform.TransformPoint(direction), Quaternion.identity);

        BulletController bullet = part.GetComponent<BulletController>();
        if (bullet != null)
        {
            bullet.SetupBullet(transform.position);
            StartCoroutine(DestroyBullet_Proc(part));
        }
        else
        {
            // The shot part carries half of the creature's mass and comes back to it.
            playerControl.mass *= 0.5f;

            PlayerControl partControl = part.GetComponent<PlayerControl>();
            partControl.mass = playerControl.mass;
            partControl.creator = transform;
            subPart = part;

            SkinController partSkin = part.GetComponent<SkinController>();
            SkinController skin = GetComponent<SkinController>();
            if (partSkin != null && skin != null)
            {
                partSkin.GenerateSkin(skin.type);
            }

            Rigidbody2D partRb = part.GetComponent<Rigidbody2D>();
            partRb.AddForce(direction * shot.force, ForceMode2D.Impulse);
            StartCoroutine(ShotFlight_Proc(partRb));
        }

        StartCoroutine(Cooldown_Proc(shot));
    }

    public void UseTeleport()
    {
        if (!teleport.isAvailable)
        {
            return;
        }

        if (isPlayer)
        {
            GameManager gameManager = GameManager.instance;
            if (!GameManager.infTeleports)
            {
                if (gameManager.teleportCount <= 0)
                {
                    return;
                }
                gameManager.teleportCount--;
                PlayerPrefs.SetInt("Teleport", gameManager.teleportCount);
            }
            gameManager.managers.iController.ApplySkillsCount();
        }

        // TeleportToRandomPoint keeps the creature immortal for immortalCooldown.
        playerControl.immortalCooldown = teleport.immortalTime;
        playerControl.TeleportToRandomPoint();

        StartCoroutine(Cooldown_Proc(teleport));
    }

    /// <summary>
    /// The way the creature moves, or up when it has not moved yet.
    /// </summary>
    private Vector3 GetDirection()
    {
        if (playerControl.moveDirection == Vector3.zero)
        {
            return Vector3.up;
        }

        return playerControl.moveDirection.normalized;
    }

    private IEnumerator Cooldown_Proc(Skill skill)
    {
        skill.isAvailable = false;
        SetButtonState(skill, false);

        yield return new WaitForSeconds(skill.cooldown);

        skill.isAvailable = true;
        SetButtonState(skill, true);
    }

    private void SetButtonState(Skill skill, bool state)
    {
        if (skill.button != null)
        {
            skill.button.interactable = state;
        }
    }

    /// <summary>
    /// The part flies for lifeTime; then it stops, and PlayerControl.SubPartControl brings it back.
    /// </summary>
    private IEnumerator ShotFlight_Proc(Rigidbody2D partRb)
    {
        yield return new WaitForSeconds(shot.lifeTime);

        if (partRb != null)
        {
            partRb.velocity = Vector2.zero;
        }
    }

    private IEnumerator DestroyBullet_Proc(GameObject bullet)
    {
        yield return new WaitForSeconds(shot.lifeTime);

        if (bullet != null)
        {
            Destroy(bullet);
        }
    }
}
