/*
 * Shows a consent panel until the player accepts it, keeping acceptance under one PlayerPrefs key.
 * Awake reads the stored flag through Loader, caches the sibling animator and hides all children.
 * Show reactivates the children and plays the open animation only while the flag is unset. The OK
 * button plays the close animation and stores 1.
 */
using UnityEngine;

public class GDPRScreen : MonoBehaviour
{
   public static GDPRScreen instance;

   public bool showOnStart = true;

   public string url;

   private GDPRScreenAnimator animator;

   private bool agreementDone;
   private const string PREF_KEY_GDPR_AGREEMENT = "GDPR_AGREEMENT";

   private void Awake()
   {
      CreateSingleton();
      Initialize();
   }

   private void CreateSingleton()
   {
      // Unlike the other singletons here, the newest instance always replaces the field.
      instance = this;
   }

   private void Initialize()
   {
      agreementDone = Loader.LoadBool(PREF_KEY_GDPR_AGREEMENT, false);
      animator = GetComponent<GDPRScreenAnimator>();
      SetActiveChilds(false);
   }

   private void SetActiveChilds(bool state)
   {
      foreach (Transform child in transform)
      {
         child.gameObject.SetActive(state);
      }
   }

   private void Start()
   {
      if (showOnStart)
      {
         Show();
      }
   }

   public void Show()
   {
      if (agreementDone == false)
      {
         SetActiveChilds(true);
         animator.PlayOpen();
      }
   }

   public void OnOkBtnClick()
   {
      animator.PlayClose();
      Save();
   }

   private void Save()
   {
      PlayerPrefs.SetInt(PREF_KEY_GDPR_AGREEMENT, 1);
      agreementDone = true;
   }

   [ContextMenu("Reset agreement")]
   private void ResetAgreement()
   {
      PlayerPrefs.DeleteKey(PREF_KEY_GDPR_AGREEMENT);
      Debug.Log("GDPR Agreement cleaned");
   }

   public void OnLinkBtnClick()
   {
      Application.OpenURL(url);
   }
}
