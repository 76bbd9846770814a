/*
 * Drives one project tile, built from a GalvoDex3DContainer. Awake finds the app controller in the
 * scene and runs InitProject. InitProject shows the gift icon, sets the play/played buttons and
 * the favorite color, and crops the image for special tiles. Played and favorite state come from
 * the autoLogin strings, using the key "sceneId#lexikonID". The other methods are UI actions:
 * play, favorite toggle, buy, details and sharing, all passed on to controller parts.
 */
#pragma warning disable 168
#pragma warning disable 219
#pragma warning disable 414
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;

[Serializable]
public class GalvoDexAppProject : MonoBehaviour
{
    public GalvoDex3DContainer container;
    private GalvoDexAppController appController;
    public Text title;
    public Text description;
    public Image mainImage;
    public GameObject play;
    public GameObject played;
    public GameObject buy;
    public GameObject giftImage;
    public GameObject suggestedImage;
    public Image favImage;
    public GameObject freeLeft;
    public GameObject freeReset;
    public GameObject center;
    public float centerTreshold;
    public NativeShare natShare;
    public bool initComplete;
    public bool hasDetails = true;
    public bool isSpecial;

    public virtual void Awake()
    {
        appController = UnityEngine.Object.FindObjectOfType( typeof( GalvoDexAppController ) ) as GalvoDexAppController;
        InitProject();
    }

    public virtual void Update()
    {
    }

    public virtual void Play()
    {
        // MOZ-category containers load directly; every other category first goes through the app
        // access check coroutine.
        if( container.category != CatType.MOZ)
            StartCoroutine_Auto( appController.appAccess.CheckSceneAccessForGalvodexApp( container ) );
        else
            appController.manager.Load3D( container );
    }

    public virtual void InitProject()
    {
        // The gift icon is only turned on here, never off, so a non-free tile keeps whatever state
        // the prefab has.
        if( container.isFree ) giftImage.SetActive( true );

        SetPlayed();
        SetFavorites();
        SetSpecial();

        initComplete = true;
    }

    public virtual void SetSpecial()
    {
        float padding = 0.95f;
        if( isSpecial )
        {
            // Works on a copy of the full texture. It cuts a vertically centred band whose aspect
            // matches the image rect, scaled by 0.95. Example: a 200x100 rect gives ratio 0.5; on
            // a 1000x1000 texture the band is 950 wide, 475 high and starts at y 262.5, with x
            // fixed at 0.
            Texture2D inTex = UnityEngine.Object.Instantiate( container.fullImage.texture ) as Texture2D;
            Rect rect = ( mainImage as Graphic ).rectTransform.rect;
            float ratio = rect.height / rect.width;
            Rect spriteRect = new Rect( 0, ( inTex.height - inTex.width*ratio*padding ) * 0.5f , inTex.width*padding , inTex.width*ratio*padding );
            inTex.wrapMode = TextureWrapMode.Clamp;
            mainImage.sprite = Sprite.Create( inTex , spriteRect , new Vector2( 0.5f , 0.5f ) );
        }
    }

    public virtual void SetPlayed()
    {
        // The tile counts as played when "sceneId#lexikonID" appears anywhere in the played
        // string, which is checked with Contains. Empty ids or a missing controller show the play
        // button instead.
        if( container != null && appController && appController.autoLogin.played.Contains( container.sceneId + "#" + container.lexikonID ) && container.sceneId != string.Empty && container.lexikonID != string.Empty )
        {
            play.SetActive( false );
            played.SetActive( true );
        }
        else
        {
            play.SetActive( true );
            played.SetActive( false );
        }
    }
    public  virtual void SetFavorites()
    {
        // With an empty sceneId or lexikonID the color is left untouched. Otherwise one color
        // marks a favorite and grey marks a non-favorite.
        if( container.sceneId != string.Empty && container.lexikonID != string.Empty)
        {
            if( appController.autoLogin.favorites.Contains( container.sceneId + "#" + container.lexikonID ) )
                favImage.color = new Color32( 252 , 154 , 38 , 255 );
            else
                favImage.color = new Color32( 164 , 164 , 164 , 255 );
        }
    }

    public virtual void Favorites()
    {
        // Toggles membership using the same substring test as SetFavorites, then repaints the icon
        // so it shows the new state.
        if( appController.autoLogin.favorites.Contains( container.sceneId + "#" + container.lexikonID ) )
            appController.autoLogin.RemoveFavorite( container.sceneId + "#" + container.lexikonID );
        else
            appController.autoLogin.AddFavorite( container );

        SetFavorites();
    }

    public virtual void BuyAction()
    {
        // Sends logged-in users to the Profile panel and others to Login; without profile info
        // nothing happens.
        if (appController.manager.galvodexProfileInfo != null)
        {
            if(appController.manager.galvodexProfileInfo.isLoggedIn==true)
            {
                appController.panelController.PanelTransitionByName("Profile");
            }
            else if (appController.manager.galvodexProfileInfo.isLoggedIn==false)
            {
                appController.panelController.PanelTransitionByName("Login");
            }
        }
    }

    public virtual void CallDetailsSetup()
    {
        if(hasDetails) DetailsSetup();
    }

    public virtual void DetailsSetup()
    {
        // Details open only after a successful ping; otherwise just a toast is shown.
        if( appController.manager.isPingSuccess )
            appController.details.CallDetailsSetup( container , this );
        else
            appController.utilities.PopToast( "TODO" , 3 );
    }

    public virtual void CallSuggestionDetailsSetup()
    {
        SuggestionDetailsSetup();
    }

    public virtual void SuggestionDetailsSetup()
    {
        StartCoroutine_Auto( appController.details.SetDetailsPanel( container , this ) );
    }

    public virtual void SetShare()
    {
        // The link is built as CreateUrl() + languageId + "/" + extraItemName.
        string url = appController.manager.CreateUrl() + appController.manager.languageId + "/" + container.extraItemName;
        NativeShareOnPlatforms.Share(url, "valdatroShare");
    }

    public virtual IEnumerator GetShareImage()
    {
        // Opens the share panel, waits a second before sharing and another second after, then
        // calls the same panel transition again.
        appController.panelController.PanelTransitionByName("Share Panel");
        yield return new WaitForSeconds(1);
        natShare.Share();
        yield return new WaitForSeconds(1);
        appController.panelController.PanelTransitionByName("Share Panel");
    }
}
