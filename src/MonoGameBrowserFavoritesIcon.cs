/*
 * Clicking the icon toggles its server's favourite state by sending RemoveFavorite or AddFavorite
 * up the hierarchy with the row's server info, chosen by IsFavorite.
 */
using UnityEngine;

public class MonoGameBrowserFavoritesIcon:MonoBehaviour
{
    public MonoGameBrowserServerRow serverRowController;
    UITexture favoriteIconTexture;
     
     protected void Awake()
     {
         // The row controller is looked up on the grandparent, replacing any value set in the
         // inspector.
         serverRowController = transform.parent.parent.gameObject.GetComponent<MonoGameBrowserServerRow>();   
    }
    
    protected void OnClick()
    {
    
        favoriteIconTexture = gameObject.GetComponent<UITexture>();
    
        if (serverRowController.gameServerInfo.IsFavorite) {
                 
            gameObject.SendMessageUpwards("RemoveFavorite", serverRowController.gameServerInfo);

        } else {
                
            gameObject.SendMessageUpwards("AddFavorite", serverRowController.gameServerInfo);
        }
    }
   
}
