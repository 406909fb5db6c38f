/*
 * Sets each configured UI Text to the string for the device's system language when the component
 * starts. Each block holds one text field and its list of language and string pairs. Lookup takes
 * the first pair that matches the language, then falls back to the first English pair. If neither
 * exists, it logs an error and shows the placeholder entry.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public struct GDPRLocalizaitionWordInfo
{
   public SystemLanguage language;
   public string text;

   public GDPRLocalizaitionWordInfo(SystemLanguage _language, string _text)
   {
      this.language = _language;
      this.text = _text;
   }

   /// <summary>
   /// Placeholder returned when a block has neither the requested language nor English; every read
   /// builds a new value.
   /// </summary>
   public static GDPRLocalizaitionWordInfo empty
   {
      get
      {
         return new GDPRLocalizaitionWordInfo(SystemLanguage.English, "EMPTY");
      }
   }
}

[System.Serializable]
public struct GDPRLocalizationBlockInfo
{
   public Text textField;
   public GDPRLocalizaitionWordInfo[] words;

   public void ApplyLanguage(SystemLanguage language)
   {
      GDPRLocalizaitionWordInfo word = FindLocalizationWordInfo(language);
      textField.text = word.text;
   }

   private GDPRLocalizaitionWordInfo FindLocalizationWordInfo(SystemLanguage language)
   {
      foreach(GDPRLocalizaitionWordInfo w in words)
      {
         if(w.language.Equals(language))
         {
            return w;
         }
      }

      return TryToFindEnglishBlock();
   }

   private GDPRLocalizaitionWordInfo TryToFindEnglishBlock()
   {
      foreach (GDPRLocalizaitionWordInfo w in words)
      {
         if (w.language.Equals(SystemLanguage.English))
         {
            return w;
         }
      }

      Debug.LogError("Can not find word of language.");
      return GDPRLocalizaitionWordInfo.empty;
   }
}

public class GDPRLocalizator : MonoBehaviour
{
   public GDPRLocalizationBlockInfo[] infoBlocks;

   public void Start()
   {
      ApplyTextGDPR();
   }

   private void ApplyTextGDPR()
   {
      SystemLanguage systemLanguage = Application.systemLanguage;

      foreach(GDPRLocalizationBlockInfo infoBlock in infoBlocks)
      {
         // The loop works on copies of the structs, but ApplyLanguage writes only through the Text
         // reference, so the change still reaches the scene.
         infoBlock.ApplyLanguage(systemLanguage);
      }
   }
}
