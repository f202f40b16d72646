/*
 * Sets a UI Image's sprite from the SpriteRenderer on a prefab loaded from Resources; the
 * GameObject overload does nothing when the object has no Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class LiveLoadSpriteToIcon {
 

    private static Sprite loadSprite(string spritePath) {

        return Resources.Load<GameObject>(spritePath).GetComponent<SpriteRenderer>().sprite;

    }
    public static void SetImage(GameObject go,string spritePath)
    {
        Image image=go.GetComponent<Image>();
        if(image){
            SetImage(image,spritePath);

        }



    }
    public static void SetImage(Image image,string spritePath) {
        image.sprite = loadSprite(spritePath);
    }
}
