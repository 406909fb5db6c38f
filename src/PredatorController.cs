/*
 * Decides what happens when this object's trigger touches another object's food collider or a
 * bullet. Depending on its ControlType it acts as a player, a bot, a split part or a shot, and
 * picks a handler from the touched object's parent tag and creator. Most handlers let the strictly
 * heavier side take the lighter one's mass and destroy it, while pieces of the same creator merge
 * with no size check. When a player is eaten, the GameManager either continues with the player's
 * remaining piece or records results and calls KillPlayer. Components are cached in Awake and the
 * GameManager and camera controller in Start, so eating relies on both having run.
 */
using UnityEngine;

public class PredatorController : MonoBehaviour {
    /// <summary>
    /// Selects which of the four dispatchers OnTriggerEnter2D uses for food contacts: MyPart,
    /// Player, SubPart or Bot.
    /// </summary>
    public ControlType type;
    /// <summary>
    /// Switches the Player and SubPart cases to tutorial rules that absorb mass without comparing
    /// sizes.
    /// </summary>
    public bool isTutorial;
    [Space(15)]
    public bool isDebug;

    BotController botController;
    PlayerControl playerController;
    PlayerSubpartController playerSubpartController;
    GameManager gameManager;
    CameraController camController;
    EatEvent_Animation eatAnim;
    SoundEvent_OtherSource source;
    
    private void Awake()
    {
        // Searched in children, so it stays null on objects without a BotController.
        botController = transform.GetComponentInChildren<BotController>();
        playerController = transform.GetComponent<PlayerControl>();
        playerSubpartController = GetComponent<PlayerSubpartController>();
        eatAnim = GetComponent<EatEvent_Animation>();
        source = GetComponent<SoundEvent_OtherSource>();
    }

    private void Start()
    {
        // Needs an active object tagged GameManager and a main camera with a CameraController;
        // handlers that touch gameManager or camController depend on these being set before any
        // collision.
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        camController = Camera.main.GetComponent<CameraController>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The eaten object is the parent of the food collider, so every handler receives
        // other.parent rather than the collider itself.
        Transform other = collision.transform;
        if (other.tag == "PlayerFood")
        {
            switch (type)
            {
                case ControlType.MyPart: MyPartEatSmbd(other.parent); break;
                case ControlType.Player:
                    // In the tutorial the player eats only objects whose parent has a
                    // PlayerControl, marks the lesson passed and takes the whole mass with no size
                    // check; other contacts are ignored.
                    if (isTutorial)
                    {
                        if (other.parent.GetComponent<PlayerControl>() != null)
                        {
                            GameObject.Find("[TUTORIAL]").GetComponent<TutorialManager>().LessonComplete(true);
                            playerController.mass += other.parent.GetComponent<PlayerControl>().mass;
                            Destroy(other.parent.gameObject);
                        }
                    }
                    else
                    {
                        EatSmbd(other.parent);
                    }
                    break;
                case ControlType.SubPart:
                    // other.transform is other itself, so this compares the creator with the
                    // touched parent: a tutorial shot absorbs anything but its creator regardless
                    // of size, and touching the creator falls to MySubPartEatSmbd, which ignores
                    // it.
                    if (isTutorial && playerController.creator != other.transform.parent)
                    {
                        playerController.mass += other.parent.GetComponent<PlayerControl>().mass;
                        Destroy(other.parent.gameObject);
                    }
                    else
                    {
                        MySubPartEatSmbd(other.parent);
                    }
                    break;
                case ControlType.Bot: BotEatSmbd(other.parent); break;
            }

            // Plays on every food contact, even when the handler ate nothing, for example on equal
            // masses.
            source.PlaySound(1);
        }
        else if (other.tag == "Bullet" && transform.tag != "Player")
        {
            // Objects tagged Player are never hit by bullets; anything else loses half its mass,
            // so 80 becomes 40. Only a PlayerControl is resized afterwards, a subpart's mass
            // changes without ChangeSize.
            if (playerController != null)
            {
                playerController.mass *= 0.5f;
                playerController.ChangeSize();
            }
            else if (playerSubpartController != null)
            {
                playerSubpartController.mass *= 0.5f;
            }
            // On a bullet hit the eat animation plays only while Soccer_EventManager reports
            // initialized.
            if (Soccer_EventManager.isInitialized)
            {
                eatAnim.EatSmbd();
            }
        }
    }

    /// <summary>
    /// Every handler's message passes through here and prints only when isDebug is set.
    /// </summary>
    void Log(string line)
    {
        if (isDebug)
        {
            Debug.Log(line);
        }
    }

    /// <summary>
    /// Split part's dispatcher; it does nothing without a PlayerSubpartController. A Player other
    /// than the creator goes to the size contest in BotPartEatMe, while the creator itself matches
    /// none of the tags below, so only the animation plays.
    /// </summary>
    void MyPartEatSmbd(Transform other)
    {
        if (playerSubpartController != null)
        {
            if (playerSubpartController.creator != other && other.tag == "Player")
            {
                BotPartEatMe(other.GetComponent<PlayerControl>());
            }
            else if (other.tag == "Bot")
            {
                MyPartEatBot(other.GetComponent<PlayerControl>());
            }
            else if (other.tag == "SubPart")
            {
                // A shot from the same creator merges into this part unconditionally; a foreign
                // shot must be strictly lighter.
                if (other.GetComponent<PlayerControl>().creator == playerSubpartController.creator)
                {
                    MyPartEatMyPartShoot(other);
                }
                else
                {
                    MyPartEatOtherPartShoot(other.GetComponent<PlayerControl>());
                }
            }
            else if (other.tag == "MyPart")
            {
                MyPartEatOtherMyPart(other.GetComponent<PlayerSubpartController>());
            }
            eatAnim.EatSmbd();
        }
    }

    /// <summary>
    /// Hands this part to me's own PredatorController.EatMyPart, which adds the part's mass to me's
    /// PlayerControl and destroys the part.
    /// </summary>
    void MyPartEatMe(Transform me)
    {
        me.GetComponent<PredatorController>().EatMyPart(playerSubpartController, me.GetComponent<PlayerControl>());
        Log("My part eat me");
    }

    /// <summary>
    /// Wins only when the part is strictly heavier, so equal masses leave both alive. The player is
    /// first removed through the creator's BotController, so the creator must have one. The
    /// GameManager then gets whichever piece remains, partOfMe before the SkillsController shot,
    /// and a player with no partOfMe must carry a SkillsController; only with no piece are results
    /// written and KillPlayer called. The player is destroyed in all three cases and the part gains
    /// no mass here.
    /// </summary>
    void BotPartEatMe(PlayerControl localPlayerController)
    {
        if (localPlayerController.mass < playerSubpartController.mass)
        {
            playerSubpartController.creator.GetComponentInChildren<BotController>().RemoveOtherPlayer(localPlayerController.transform);

            if (localPlayerController.partOfMe != null)
            {
                gameManager.EatPlayerIfHeHasPart(localPlayerController.partOfMe.GetComponent<PlayerSubpartController>());
            }
            else if (localPlayerController.GetComponent<SkillsController>().subPart != null)
            {
                gameManager.EatPlayerIfHeHasPart(localPlayerController.GetComponent<SkillsController>().subPart.GetComponent<PlayerControl>());
            }
            else
            {
                gameManager.WriteResults(localPlayerController);
                Log("Масса записана: " + localPlayerController.mass);
                gameManager.managers.networkManager.KillPlayer();
            }

            Destroy(localPlayerController.gameObject);
            Log(playerSubpartController.gameObject.name + " part eat me");
        }
    }

    void MyPartEatBot(PlayerControl botControl)
    {
        // When this part's creator is the bot it touches, the bot takes the part back through its
        // own PredatorController.
        if (playerSubpartController.creator == botControl.transform)
        {
            botControl.GetComponentInChildren<PredatorController>().BotEatHisPart(playerSubpartController);
        }
        else if (playerSubpartController.mass > botControl.mass)
        {
            playerSubpartController.mass += botControl.mass;

            // An eaten bot with a split part lives on as that part: it takes the part's mass and
            // position and the part is destroyed. Example: a bot of 80 with a part of 30 eaten by
            // 120 leaves the eater at 200 and the bot at 30 where the part was. Without a part
            // BotDeath is called.
            if (botControl.partOfMe != null)
            {
                botControl.mass = botControl.partOfMe.GetComponent<PlayerSubpartController>().mass;
                botControl.transform.position = botControl.partOfMe.transform.position;
                Destroy(botControl.partOfMe.gameObject);
            }
            else
            {
                botControl.BotDeath();
            }
        }
    }

    /// <summary>
    /// Same-creator shot, absorbed with no mass comparison.
    /// </summary>
    void MyPartEatMyPartShoot(Transform myPartShoot)
    {
        playerSubpartController.mass += myPartShoot.GetComponent<PlayerControl>().mass;
        Destroy(myPartShoot.gameObject);
    }

    void MyPartEatOtherPartShoot(PlayerControl otherShootPart)
    {
        // Strict comparison: equal masses leave both pieces untouched.
        if (playerSubpartController.mass > otherShootPart.mass)
        {
            playerSubpartController.mass += otherShootPart.mass;
            Destroy(otherShootPart.gameObject);
        }
    }

    void MyPartEatOtherMyPart(PlayerSubpartController otherPart)
    {
        if (playerSubpartController.mass > otherPart.mass)
        {
            playerSubpartController.mass += otherPart.mass;
            Destroy(otherPart.gameObject);
        }
    }

    /// <summary>
    /// Player's dispatcher. A Player-tagged parent has no branch here, so it is not eaten. Pieces
    /// created by this transform are absorbed unconditionally; foreign pieces and bots must be
    /// strictly lighter. The animation plays even when nothing was eaten.
    /// </summary>
    void EatSmbd(Transform other)
    {
        if (other.tag == "Bot")
        {
            EatBot(other.GetComponent<PlayerControl>());
        }
        else if (other.tag == "SubPart")
        {
            if (other.GetComponent<PlayerControl>().creator == transform)
            {
                EatMySubPart(other.GetComponent<PlayerControl>());
            }
            else
            {
                EatOtherSubPart(other.GetComponent<PlayerControl>());
            }
        }
        else if(other.tag=="MyPart")
        {
            if (other.GetComponent<PlayerSubpartController>().creator == transform)
            {
                EatMyPart(other.GetComponent<PlayerSubpartController>(), playerController);
            }
            else
            {
                EatOtherMyPart(other.GetComponent<PlayerSubpartController>());
            }
        }
        eatAnim.EatSmbd();
    }

    /// <summary>
    /// Also called on this component from another object through MyPartEatMe. Mass goes to
    /// myControl, but the bot check uses this object's own playerController; for a non-bot the
    /// camera's twoParts flag is cleared before the part is destroyed.
    /// </summary>
    public void EatMyPart(PlayerSubpartController subControl, PlayerControl myControl)
    {
        myControl.mass += subControl.mass;
        
        if(!playerController.isBot && camController.twoParts)
        {
            camController.twoParts = false;
        }

        Destroy(subControl.gameObject);
        Log("I eat my part");
    }

    void EatOtherMyPart(PlayerSubpartController otherPart)
    {
        if (playerController.mass > otherPart.mass)
        {
            playerController.mass += otherPart.mass;
            Destroy(otherPart.gameObject);
        }
    }

    void EatBot(PlayerControl botControl)
    {
        if (playerController.mass > botControl.mass)
        {
            playerController.mass += botControl.mass;

            // Same survival rule as in MyPartEatBot: the bot continues as its split part if it has
            // one.
            if (botControl.partOfMe != null)
            {
                botControl.mass = botControl.partOfMe.GetComponent<PlayerSubpartController>().mass;
                botControl.transform.position = botControl.partOfMe.transform.position;
                Destroy(botControl.partOfMe.gameObject);
            }
            else
            {
                botControl.BotDeath();
            }
            Log("I eat bot");
        }
    }

    /// <summary>
    /// Also reached on other instances through MySubPartEatMe and MySubPartEatMyPart; adds the
    /// shot's mass to this object's playerController with no size check, and a null control is
    /// ignored.
    /// </summary>
    void EatMySubPart(PlayerControl subPartControl)
    {
        if (subPartControl != null)
        {
            playerController.mass += subPartControl.mass;
            Destroy(subPartControl.gameObject);
            Log("I eat my subpart-shoot");
        }
    }

    void EatOtherSubPart(PlayerControl otherShotPart)
    {
        if (playerController.mass > otherShotPart.mass)
        {
            playerController.mass += otherShotPart.mass;
            Destroy(otherShotPart.gameObject);
        }
    }

    /// <summary>
    /// Shot's dispatcher. Touching its own creator is ignored, and unlike the other dispatchers it
    /// never plays the eat animation. Foreign shots, parts and bots are eaten only when strictly
    /// lighter, while a part of the same creator absorbs this shot instead.
    /// </summary>
    void MySubPartEatSmbd(Transform other)
    {
        if (playerController.creator == other)
        {
            //Do nothing
        }
        else
        {
            if (other.tag == "SubPart")
            {
                MySubPartEatOtherSubPart(other.GetComponent<PlayerControl>());
            }
            else if (other.tag == "MyPart")
            {
                if (other.GetComponent<PlayerSubpartController>().creator == playerController.creator)
                {
                    MySubPartEatMyPart(other.GetComponent<PredatorController>());
                }
                else
                {
                    MySubPartEatOtherMyPart(other.GetComponent<PlayerSubpartController>());
                }
            }
            else if (other.tag == "Bot")
            {
                MySubPartEatBot(other.GetComponent<PlayerControl>());
            }
            else if (other.tag == "Player" && playerController.creator != other)
            {
                BotSubPartEatMe(other.GetComponent<PlayerControl>());
            }
        }
    }

    /// <summary>
    /// Lets the given PredatorController absorb this shot through EatMySubPart.
    /// </summary>
    void MySubPartEatMe(PredatorController myPredatorControl)
    {
        myPredatorControl.EatMySubPart(playerController);
        Log("My shot part eat me");
    }

    void MySubPartEatMyPart(PredatorController myPartPredatorControl)
    {
        myPartPredatorControl.EatMySubPart(playerController);
        Log("My subpart eat my part");
    }

    void MySubPartEatOtherMyPart(PlayerSubpartController otherPart)
    {
        if (playerController.mass > otherPart.mass)
        {
            playerController.mass += otherPart.mass;
            Destroy(otherPart.gameObject);
        }
    }

    /// <summary>
    /// The shot itself gains the eaten mass, not its creator.
    /// </summary>
    void MySubPartEatOtherSubPart(PlayerControl otherSubPart)
    {
        if (playerController.mass > otherSubPart.mass)
        {
            playerController.mass += otherSubPart.mass;
            Destroy(otherSubPart.gameObject);
            Log("Моя часть-выстрел съела другого игрока.");
        }
    }

    void MySubPartEatBot(PlayerControl botControl)
    {
        if (playerController.mass > botControl.mass)
        {
            playerController.mass += botControl.mass;

            if (botControl.partOfMe != null)
            {
                botControl.mass = botControl.partOfMe.GetComponent<PlayerSubpartController>().mass;
                botControl.transform.position = botControl.partOfMe.transform.position;
                Destroy(botControl.partOfMe.gameObject);
            }
            else
            {
                botControl.BotDeath();
                // A bot's shot drops the eaten bot from its creator's targets. The drop happens only
                // when that bot has no split part to continue in.
                if (playerController.creator.GetComponent<PlayerControl>().isBot)
                {
                    playerController.creator.GetComponentInChildren<BotController>().RemoveOtherPlayer(botControl.transform);
                }
            }
            Log("My shoot-part eat bot");
        }
    }

    /// <summary>
    /// Same sequence as BotPartEatMe, but compared against this shot's mass, and the removal goes
    /// through the shot creator's BotController, so that creator must have one in its children.
    /// </summary>
    void BotSubPartEatMe(PlayerControl localPlayerController)
    {
        if (localPlayerController.mass < playerController.mass)
        {
            playerController.creator.GetComponentInChildren<BotController>().RemoveOtherPlayer(localPlayerController.transform);

            if (localPlayerController.partOfMe != null)
            {
                gameManager.EatPlayerIfHeHasPart(localPlayerController.partOfMe.GetComponent<PlayerSubpartController>());
            }
            else if (localPlayerController.GetComponent<SkillsController>().subPart != null)
            {
                gameManager.EatPlayerIfHeHasPart(localPlayerController.GetComponent<SkillsController>().subPart.GetComponent<PlayerControl>());
            }
            else
            {
                gameManager.WriteResults(localPlayerController);
                Log("Масса записана: " + localPlayerController.mass);
                gameManager.managers.networkManager.KillPlayer();
            }

            Destroy(localPlayerController.gameObject);
            Log(playerController.gameObject.name + " bot eat me");
        }
    }

    /// <summary>
    /// Bot's dispatcher; unlike EatSmbd it handles Player-tagged targets and other bots. Its own
    /// shots and parts are taken back with no size check.
    /// </summary>
    void BotEatSmbd(Transform other)
    {
        if (other.tag == "Player")
        {
            BotEatMe(other.GetComponent<PlayerControl>());
        }
        else if (other.tag == "SubPart")
        {
            if (other.GetComponent<PlayerControl>().creator == transform)
            {
                BotEatHisSubPart(other.GetComponent<PlayerControl>());
            }
            else
            {
                BotEatOtherSubPart(other.GetComponent<PlayerControl>());
            }
        }
        else if (other.tag == "MyPart")
        {
            if (other.GetComponent<PlayerSubpartController>().creator == transform)
            {
                BotEatHisPart(other.GetComponent<PlayerSubpartController>());
            }
            else
            {
                BotEatOtherPart(other.GetComponent<PlayerSubpartController>());
            }
        }
        else if (other.tag == "Bot")
        {
            BotEatBot(other.GetComponent<PlayerControl>());
        }
        eatAnim.EatSmbd();
    }

    /// <summary>
    /// Differs from BotPartEatMe in using this bot's cached botController and, for a tutorial
    /// player with no remaining piece, marking the lesson failed and calling Click instead of
    /// KillPlayer.
    /// </summary>
    void BotEatMe(PlayerControl localPlayerController)
    {
        if (localPlayerController.mass < playerController.mass)
        {
            botController.RemoveOtherPlayer(localPlayerController.transform);

            if (localPlayerController.partOfMe != null)
            {
                gameManager.EatPlayerIfHeHasPart(localPlayerController.partOfMe.GetComponent<PlayerSubpartController>());
            }
            else if (localPlayerController.GetComponent<SkillsController>().subPart != null)
            {
                gameManager.EatPlayerIfHeHasPart(localPlayerController.GetComponent<SkillsController>().subPart.GetComponent<PlayerControl>());
            }
            else
            {
                gameManager.WriteResults(localPlayerController);
                Log("Масса записана: " + localPlayerController.mass);
                if (!localPlayerController.isTutorial)
                {
                    gameManager.managers.networkManager.KillPlayer();
                }
                else
                {
                    GameObject.Find("[TUTORIAL]").GetComponent<TutorialManager>().LessonComplete(false);
                    GameObject.Find("[TUTORIAL]").GetComponent<TutorialManager>().Click();
                }
            }

            Destroy(localPlayerController.gameObject);
            Log(playerController.gameObject.name + " bot eat me");
        }
    }

    void BotEatHisPart(PlayerSubpartController ownersPart)
    {
        playerController.mass += ownersPart.mass;
        Destroy(ownersPart.gameObject);
        Log(playerController.gameObject.name + " bot eat his part");
    }

    void BotEatOtherPart(PlayerSubpartController anothersPart)
    {
        if (playerController.mass > anothersPart.mass)
        {
            SkillsController skillsController = anothersPart.creator.GetComponent<SkillsController>();
            // twoParts is cleared only when this object isn't flagged as a bot and the part's
            // creator has a SkillsController; the eat itself still needs strictly more mass.
            if (!playerController.isBot && skillsController != null && camController.twoParts)
            {
                camController.twoParts = false;
            }

            playerController.mass += anothersPart.mass;
            Destroy(anothersPart.gameObject);
            Log(playerController.gameObject.name + " bot eat another's part");
        }
    }

    void BotEatHisSubPart(PlayerControl botsSubPart)
    {
        playerController.mass += botsSubPart.mass;
        Destroy(botsSubPart.gameObject);
        Log(playerController.gameObject.name + " bot eat his shoot-part");
    }

    void BotEatOtherSubPart(PlayerControl anothersSubPart)
    {
        if (playerController.mass > anothersSubPart.mass)
        {
            playerController.mass += anothersSubPart.mass;
            Destroy(anothersSubPart.gameObject);
            Log(playerController.gameObject.name + " bot eat another's shoot-part");
        }
    }

    void BotEatBot(PlayerControl anotherBotControl)
    {
        if (playerController.mass > anotherBotControl.mass)
        {
            playerController.mass += anotherBotControl.mass;
            // The eaten bot is removed from this bot's targets before the partOfMe check, so it is
            // dropped even when it continues as its split part, unlike in MySubPartEatBot.
            botController.RemoveOtherPlayer(anotherBotControl.transform);
            if (anotherBotControl.partOfMe != null)
            {
                anotherBotControl.mass = anotherBotControl.partOfMe.GetComponent<PlayerSubpartController>().mass;
                anotherBotControl.transform.position = anotherBotControl.partOfMe.transform.position;
                Destroy(anotherBotControl.partOfMe.gameObject);
            }
            else
            {
                anotherBotControl.BotDeath();
            }
            Log(playerController.gameObject.name + " bot eat another bot (" + anotherBotControl.gameObject.name + ")");
        }
    }
}
