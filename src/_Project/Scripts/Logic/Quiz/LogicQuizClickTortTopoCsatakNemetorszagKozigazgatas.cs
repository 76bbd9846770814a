/*
 * Drives a click-on-the-map quiz in which the player picks regions by clicking their colliders,
 * and keeps a set of extra colliders switched off while the quiz is active. Awake prepares each
 * click object's renderers and saved colours in play mode, or refreshes references in the editor.
 * Each frame Update raycasts from the mouse, highlights the hovered collider, turns a click into
 * either an info lookup or a right/wrong answer, and tints flashing objects. The click objects are
 * built from the language XML once it has loaded. Outside play mode Update instead runs one-shot
 * editor actions and rebuilds the colour entry labels.
 */
using UnityEngine;
using System;

[System.Serializable]
public class LogicQuizClickTortTopoCsatakNemetorszagKozigazgatas : LogicQuizClickTortTopoCsatak
{
  /// <summary>
  /// Colliders turned off on entering the quiz and turned back on when leaving it; each entry must
  /// be non-null or the loops throw.
  /// </summary>
  public Collider[] excludedColliders;

  public LogicQuizClickTortTopoCsatakNemetorszagKozigazgatas ()
  {
    this.excludedColliders = new Collider[0];
  }

  public override void Awake ()
  {
    this.cameraLinkManager = (CameraLinkManager)UnityEngine.Object.FindObjectOfType(typeof(CameraLinkManager));
    if (UnityEngine.Application.isPlaying)
    {
      int i;
      int j;
      this.commonClickHandler = new CommonClickHandler(10f, 0.025f);
      for (i = 0;i < clickObjects.Length;i++)
      {
        this.clickObjects[i].index = i;
        if (this.clickObjects[i] != null && this.clickObjects[i].@object)
        {
          this.clickObjects[i].objects = new UnityEngine.GameObject[0];
          // objects and originalObjectColors are filled in step, so objects[j] always pairs with
          // originalObjectColors[j]; the flashing code in Update relies on this alignment.
          this.clickObjects[i].objects = ((UnityEngine.GameObject[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.GameObject), this.clickObjects[i].objects, new UnityEngine.GameObject[] { this.clickObjects[i].@object }));
          this.clickObjects[i].originalObjectColors = new LogicQuizClickObjectColorData[0];
          this.clickObjects[i].originalObjectColors = ((LogicQuizClickObjectColorData[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LogicQuizClickObjectColorData), this.clickObjects[i].originalObjectColors, new LogicQuizClickObjectColorData[] { new LogicQuizClickObjectColorData(this.clickObjects[i].@object.renderer) }));
          UnityEngine.Component[] rendererComponents;
          // GetComponentsInChildren also returns renderers on the object itself, so the root can
          // appear again after the entry added above.
          rendererComponents = this.clickObjects[i].@object.GetComponentsInChildren(typeof(UnityEngine.Renderer));
          for (j = 0;j < rendererComponents.Length;j++)
          {
            this.clickObjects[i].objects = ((UnityEngine.GameObject[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.GameObject), this.clickObjects[i].objects, new UnityEngine.GameObject[] { ((UnityEngine.Renderer)rendererComponents[j]).gameObject }));
            this.clickObjects[i].originalObjectColors = ((LogicQuizClickObjectColorData[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LogicQuizClickObjectColorData), this.clickObjects[i].originalObjectColors, new LogicQuizClickObjectColorData[] { new LogicQuizClickObjectColorData((UnityEngine.Renderer)rendererComponents[j]) }));
          }
        }
      }
      // Colliders start disabled and click meshes hidden until the base quiz logic turns them on.
      this.SetCollidersEnabled(false);
      this.HideClickMeshes();
    }
    else
    {
      this.UpdateReferences();
    }
  }

  public override void DoEnterLogic (bool needReset)
  {
    // The base logic runs first, then the excluded colliders are switched off so they cannot catch
    // the raycast while the quiz is running.
    base.DoEnterLogic(needReset);
    this.SetExcludedCollidersEnabled(false);
  }

  public virtual void SetExcludedCollidersEnabled (bool state)
  {
    int i;
    for (i = 0;i < excludedColliders.Length;i++)
    {
      this.excludedColliders[i].enabled = state;
    }
  }

  public override void DoExitLogic (bool needReset)
  {
    base.DoExitLogic(needReset);
    this.SetExcludedCollidersEnabled(true);
  }

  public virtual void SwitchContent (object[] _params)
  {
    int i;
    UnityEngine.GameObject obj = null;
    // With no parameters obj stays null, and the loop below then compares each click object
    // against null.
    if (UnityScript.Lang.Extensions.get_length(_params) > 0)
    {
      object o;
      o = _params[0];
      if (o is UnityEngine.GameObject)
      {
        o = (UnityEngine.GameObject)o;
      }
      else {
        // A value that is not already a GameObject is passed through the runtime coercion, which
        // may throw if it cannot convert.
        o = (UnityEngine.GameObject)Boo.Lang.Runtime.RuntimeServices.Coerce(o, typeof(UnityEngine.GameObject));
      }
      obj = (UnityEngine.GameObject)o;
    }
    for (i = 0;i < clickObjects.Length;i++)
    {
      // Only the first click object whose object matches is selected, because of the break.
      if (this.clickObjects[i].@object == obj)
      {
        this.infoId = i;
        this.SwitchContent(true);
        break;
      }
    }
  }

  public override void Update ()
  {
    if (!this.dataLoaded && kData.language.dataXML != null)
    {
      this.dataLoaded = true;
    }
    // Once an answer has been rated and no feedback is showing, the quiz moves on.
    if (!this.feedback && this.answerRating != QuizRating.Pending)
    {
      this.DoWhatNext();
    }
    if (UnityEngine.Application.isPlaying && this.commonClickHandler != null)
    {
      int i;
      int j;
      int k;
      if (this.isActive)
      {
        kCameraControl cameraControl;
        cameraControl = global::k.cameraManager.GetCurrentCamera();
        RaycastHit[] raycastHits;
        raycastHits = null;
        // RaycastAll returns hits in no set order, so the loop below keeps the nearest hit;
        // bestRaycastHitIndex stays -1 when nothing is hit.
        raycastHits = UnityEngine.Physics.RaycastAll(((UnityEngine.Component)cameraControl).camera.ScreenPointToRay(UnityEngine.Input.mousePosition), float.PositiveInfinity, ((UnityEngine.Component)cameraControl).camera.cullingMask);
        float bestRaycastHitDistance;
        int bestRaycastHitIndex;
        bestRaycastHitDistance = float.PositiveInfinity;
        bestRaycastHitIndex = - 1;
        for (i = 0;i < raycastHits.Length;i++)
        {
          RaycastHit raycastHit;
          raycastHit = raycastHits[i];
          if (raycastHit.collider && raycastHit.distance < bestRaycastHitDistance)
          {
            bestRaycastHitDistance = raycastHit.distance;
            bestRaycastHitIndex = i;
          }
        }
        // Hover highlighting is off when highlightColliderAlpha is zero or less; otherwise only
        // the colour's alpha changes, to highlightColliderAlpha on the hovered click collider and
        // to defaultColliderAlpha on every other one.
        if (this.highlightColliderAlpha > 0f)
        {
          for (j = 0;j < clickObjects.Length;j++)
          {
            if (bestRaycastHitIndex > - 1 && raycastHits[bestRaycastHitIndex].collider && raycastHits[bestRaycastHitIndex].collider && raycastHits[bestRaycastHitIndex].collider == clickObjects[j].click)
            {
              float highlightAlpha;
              highlightAlpha = this.highlightColliderAlpha;
              UnityEngine.Color currentHighlightColor;
              currentHighlightColor = ((UnityEngine.Component)clickObjects[j].click).gameObject.renderer.material.color;
              UnityEngine.Color newHighlightColor;
              newHighlightColor = currentHighlightColor;
              newHighlightColor.a = highlightAlpha;
              ((UnityEngine.Component)clickObjects[j].click).gameObject.renderer.material.color = newHighlightColor;
            }
            else
            {
              float defaultAlpha;
              defaultAlpha = this.defaultColliderAlpha;
              UnityEngine.Color currentDefaultColor;
              currentDefaultColor = ((UnityEngine.Component)clickObjects[j].click).gameObject.renderer.material.color;
              UnityEngine.Color newDefaultColor;
              newDefaultColor = currentDefaultColor;
              newDefaultColor.a = defaultAlpha;
              ((UnityEngine.Component)clickObjects[j].click).gameObject.renderer.material.color = newDefaultColor;
            }
          }
        }
        this.commonClickHandler.Update();
        // A click counts only while the camera is not flying and the quiz is clickable.
        if (this.commonClickHandler.leftButton.click && ((UnityEngine.Object)cameraControl && !cameraControl.IsFlying() && this.clickable))
        {
          if (this.type == LogicQuizClickTortTopoCsatakGameType.Info)
          {
            if (bestRaycastHitIndex > - 1)
            {
              this.infoId = this.GetInfoId(raycastHits[bestRaycastHitIndex].collider);
            }
            else {
              // Clicking empty space in info mode sets infoId to -1, which is then passed to
              // SwitchContent.
              this.infoId = - 1;
            }
            this.SwitchContent(true);
          }
          else if (this.type == LogicQuizClickTortTopoCsatakGameType.Game && bestRaycastHitIndex > - 1 && this.rightClickObjects.Length > 0)
          {
            LogicQuizClickObjectData hittedClickObject;
            j = this.GetClickObjectIndexByCollider(raycastHits[bestRaycastHitIndex].collider);
            if (j > - 1)
            {
              hittedClickObject = this.clickObjects[j];
              if (this.IsClickObjectInArray(hittedClickObject, rightClickObjects))
              {
                this.DoRight(rightClickObjects);
              }
              else {
                // After a wrong answer the camera moves to the first right object's camera after
                // cameraSwitchDelay seconds.
                this.DoWrong(rightClickObjects, hittedClickObject);
                if (this.rightClickObjects[0] != null && (bool)this.rightClickObjects[0].camera)
                {
                  this.StartCoroutine_Auto(this.DoSwitchCamera(rightClickObjects[0].camera.name, this.cameraSwitchDelay));
                }
              }
              this.windowQuiz.SetQuestion(string.Concat(!this.verticalSpace ? string.Empty : "\n", this.GetQuestion(allNodes, currentNode, true), !this.verticalSpace ? string.Empty : "\n"));
              // Colliders are disabled after any answer so one question cannot be answered twice.
              this.SetCollidersEnabled(false);
            }
          }
        }
        // The handler is reset every frame, so a click is seen only in the frame it was
        // registered.
        this.commonClickHandler.Reset();
        // When hideAndShow is set, the content is shown again once the info window has been
        // closed, and the flag is cleared so this happens once.
        if ((bool)this.windowInfo && this.hideAndShow && this.infoId > - 1 && !this.windowInfo.enabled)
        {
          this.SwitchContent(this.type == LogicQuizClickTortTopoCsatakGameType.Info);
          this.hideAndShow = false;
        }
        this.SetSolutionCamera();
      }
      for (i = 0;i < flashingIndexes.Length;i++)
      {
        float flashPingPongValue;
        // PingPong(time, 0.8) runs between 0 and 0.8, so the lerp factor moves between 0.1 and
        // 0.9; at time 1.0 PingPong gives 0.6, so the factor is 0.7 and the colour is 70% of the
        // way from the flash colour to the original.
        flashPingPongValue = UnityEngine.Mathf.PingPong(UnityEngine.Time.time, 0.8f) + 0.1f;
        for (j = 0;j < clickObjects[flashingIndexes[i]].objects.Length;j++)
        {
          for (k = 0;k < clickObjects[flashingIndexes[i]].objects[j].renderer.materials.Length;k++)
          {
            // Materials are tinted only when the saved colour count matches the current material
            // count, so the indexes cannot go out of step.
            if (clickObjects[flashingIndexes[i]].originalObjectColors[j].materialColor.Length == clickObjects[flashingIndexes[i]].objects[j].renderer.materials.Length)
            {
              clickObjects[flashingIndexes[i]].objects[j].renderer.materials[k].color = UnityEngine.Color.Lerp(clickObjects[flashingIndexes[i]].flashObjectColor, clickObjects[flashingIndexes[i]].originalObjectColors[j].materialColor[k], flashPingPongValue);
            }
          }
        }
      }
    }
    else {
      int i;
      int j;
      if (this.edit.createReferences)
      {
        this.CreateReferences();
        // createReferences and setAllColor act as one-shot buttons and are cleared after running.
        this.edit.createReferences = false;
      }
      if (this.setAllColor)
      {
        this.SetAllColor();
        this.setAllColor = false;
      }
      for (i = 0;i < colorData.Length;i++)
      {
        if ((bool)colorData[i].material)
        {
          colorData[i].name = colorData[i].material.name;
        }
        for (j = 0;j < colorData[i].renderers.Length;j++)
        {
          // The label becomes the material name followed by each renderer's name, for example
          // material "Red" with renderers "A" and "B" gives "Red A B".
          colorData[i].name = Boo.Lang.Runtime.RuntimeServices.op_Addition(colorData[i].name, Boo.Lang.Runtime.RuntimeServices.op_Addition(" ", colorData[i].renderers[j].name));
        }
      }
    }
    // Click objects are built from the XML only while the list is still empty, so this runs once
    // after the language data loads.
    if (UnityEngine.Application.isPlaying && kData.language.dataXML != null && kData.language.dataXML.children[xmlChildIndex] != null && clickObjects.Length == 0)
    {
      this.allNodes = kData.language.dataXML.children[xmlChildIndex];
      this.GetClickObjects();
    }
  }
}
