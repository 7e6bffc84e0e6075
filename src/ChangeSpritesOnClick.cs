/*
 * Toggles a UIButton between its original sprites and a changed pair on each click, restoring the
 * originals every second click.
 */
using UnityEngine;
public class ChangeSpritesOnClick: MonoBehaviour {
     public UIButton Button;
     public Sprite ChangedNormal;
     public Sprite ChangedPressed;
     Sprite _normalSprite;
     Sprite _pressedSprite;
     bool _isPressed;
     void Awake() {
         // The originals must be captured here, before any click overwrites them.
         _normalSprite = Button.normalSprite2D;
         _pressedSprite = Button.pressedSprite2D;
     }
     public void OnClick() {
         // The first click swaps in the changed sprites.
         _isPressed = !_isPressed;
         if (_isPressed) {
             Button.pressedSprite2D = ChangedPressed;
             Button.normalSprite2D = ChangedNormal;
         } else {
             Button.pressedSprite2D = _pressedSprite;
             Button.normalSprite2D = _normalSprite;
         }
     }
}
