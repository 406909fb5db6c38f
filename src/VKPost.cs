/*
 * Posts a level-up message to the user's wall through the page's WallPost function, picking a link
 * from levelURL by level and stage. Every fifth level maps to -10, and nothing is posted.
 */
using UnityEngine;

[RequireComponent(typeof(VKManager))]
public class VKPost : MonoBehaviour
{
    public string[] levelURL = new string[12];

    public void WallPost(int _level, int _stage)
    {
        int levelModif = CalculateLevel(_level, _stage);        
        string text = "Ура! Я достиг очередного уровня в эволюции! Попробуй, догони!";
        if (levelModif >= 0)
        {
            string link = levelURL[levelModif] + ",https://vk.com/appYOUR_VK_APP_ID";
            Application.ExternalCall("WallPost", link, text);
        }
    }

    /// <summary>
    /// Reduces the level to its place in a five-level cycle, then offsets by stage. Level 7, stage
    /// 2: 7%5=2, minus 1 gives 1, so 3+1=4. Level 10: 0 becomes 5, then 4, so the result is -10.
    /// </summary>
    private int CalculateLevel(int _level, int _stage)
    {
        
        int levelRevision = _level % 5;
        if (levelRevision == 0) levelRevision = 5;

        levelRevision--;
            
            switch (levelRevision)
            {
                case 0:
                    levelRevision = _stage - 1;
                    break;
                case 1:
                    levelRevision = 3 + (_stage - 1);
                    break;
                case 2:
                    levelRevision = 5 + (_stage - 1);
                    break;
                case 3:
                    levelRevision = 8 + (_stage - 1);
                    break;
                case 4:
                    levelRevision = -10;
                    break;
            }
   
        return levelRevision;
    }
}
