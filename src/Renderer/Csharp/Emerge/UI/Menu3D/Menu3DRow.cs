/*
 * Lays out a row of image objects around a closed wall curve and keeps their depth and content in
 * step with a menu camera moving along its own rail. UpdateImageObjects measures the curve and
 * cuts it into slots that are one image plus one gap long. It assigns those fractional curve
 * indices to the image objects, working outward from the slot nearest the camera. In play mode,
 * Update fetches the current camera and, while the wall is active, UpdateViewDepth gives each base
 * position a depth and strength and swaps dummy entries near the camera. Index i into
 * imageObjectBasePositions is also used as an index into imageObjects, so the two arrays are
 * walked in parallel.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using RuntimeServices = Boo.Lang.Runtime.RuntimeServices;

[Serializable]
[ExecuteInEditMode]
public class Menu3DRow : MonoBehaviour
{
    public Menu3DElement[] elements = new Menu3DElement[] { };

    public RenderPlayerMenuData[] datas = new RenderPlayerMenuData[] { };

    public Menu3DImageBase[] imageObjects = new Menu3DImageBase[] { };

    public Menu3DImageBasePosition[] imageObjectBasePositions = new Menu3DImageBasePosition[] { };

    /// <summary>
    /// When true, Update rebuilds the layout each frame. Awake and Start clear it in play mode, so
    /// there the layout runs only after something sets it again.
    /// </summary>
    public bool update = false;
    /// <summary>
    /// Lets a dummy that trades places with real content take that content's texture; see the
    /// three-argument SwitchDatas.
    /// </summary>
    public bool switchImagesOnDummies = false;

    public Menu3DManager manager;

    public Menu3DWall wall;

    /// <summary>
    /// x sets where the slots fall along the curve, and y and z shift each position along its
    /// base's up and forward axes.
    /// </summary>
    public Vector3 positionOffset;

    /// <summary>
    /// Scales the up tilt that GetImageObjectRotation adds to the curve normal.
    /// </summary>
    public float facingCenterStrength = 0;

    public float hiddenImageZOffset = 50;

    /// <summary>
    /// Passed to SetCurveSegmentIndex in play mode; edit mode passes 0 instead.
    /// </summary>
    public float transitionLength = 1;

    /// <summary>
    /// A valid range (0 &lt;= minimum &lt; maximum) gives each base one random depth inside it; any
    /// other range uses this fixed viewDepth every frame.
    /// </summary>
    public float viewDepth;
    public float viewDepthMinimum = 0;
    public float viewDepthMaximum = 0.5f;

    /// <summary>
    /// Size change per unit of depth, applied with the opposite sign to the depth.
    /// </summary>
    public float viewSizeRatio = 0.3f;

    /// <summary>
    /// When set, depth strength grows with a base's rail distance from the camera.
    /// </summary>
    public bool viewDepthFollowCamera = false;

    protected kCameraControl activeCamera;
    protected Menu3DCamera activeMenu3DCamera;

    /// <summary>
    /// Fractional curve indices of the slots, rebuilt by UpdateImageObjects. For example, 2.2 lies
    /// a fifth of the way from point 2 to point 3.
    /// </summary>
    protected float[] segmentIndexes = new float[] { };
    /// <summary>
    /// For each slot, the imageObjects index placed there, or -1 when no visible object claimed it.
    /// </summary>
    public int[] usedSegmentIndexes = new int[] { };
    public Menu3DImageBase[] usedSegmentElements = new Menu3DImageBase[] { };

    protected float[] segmentLengths = new float[] { };

    protected float viewDepthModifier;

    /// <summary>
    /// Scratch values shared by UpdateViewDepth and ImageObjectInIndexRange; a cached range of 0
    /// also gates the one-off camera rail refresh.
    /// </summary>
    float railIndexDifference;
    float cameraRailSegmentIndexRange;

    /// <summary>
    /// SetRow runs here, before Start, so images and bases know their row in both edit and play
    /// mode.
    /// </summary>
    public virtual void Awake()
    {
        if (Application.isPlaying)
            update = false;

        SetRow();
    }

    public virtual void Start()
    {
        if (Application.isPlaying)
            update = false;
    }

    /// <summary>
    /// Disabling also detaches each image's filter display; enabling leaves reattachment to
    /// ImageObjectInIndexRange.
    /// </summary>
    public virtual void SetEnabled(bool _enabled)
    {
        this.enabled = _enabled;

        for (int i = 0; i < imageObjects.Length; i++)
        {
            imageObjects[i].SetEnabled(_enabled);
            if (!_enabled)
                imageObjects[i].DeatchFilterDisplay();
        }
    }

    public virtual void Update()
    {
        if (Application.isPlaying)
        {
            // Re-fetched every frame because the current camera can change between frames.
            activeCamera = k.cameraManager.GetCurrentCamera();
            if(activeCamera)
                activeMenu3DCamera = (Menu3DCamera)activeCamera.GetComponent(typeof(Menu3DCamera));

            if (update)
                UpdateImageObjects();

            // Passing update forces a depth recalculation on any frame where the layout was
            // rebuilt.
            if (wall && wall.isActive)
                UpdateViewDepth(update);
        }
        else
        {
            if (update)
                UpdateImageObjects();
        }
    }

    public virtual void CalculateCameraPosition()
    {
        for (int i = 0; i < imageObjectBasePositions.Length; i++)
            imageObjectBasePositions[i].CalculateCameraPosition();
    }

    public virtual float GetViewDepthModifier()
    {
        return this.viewDepthModifier;
    }

    public virtual void SetViewDepthModifier(float _viewDepthModifier)
    {
        this.viewDepthModifier = _viewDepthModifier;
    }

    public virtual void SetRow()
    {
        for (int i = 0; i < imageObjects.Length; i++)
            imageObjects[i].SetRow(this);

        for (int i = 0; i < imageObjectBasePositions.Length; i++)
            imageObjectBasePositions[i].SetRow(this);
    }

    /// <summary>
    /// Re-pushes the current manager field to all images and bases.
    /// </summary>
    public virtual void SetManager() { SetManager(manager); }

    public virtual void SetManager(Menu3DManager _manager)
    {
        manager = _manager;

        if (manager)
        {
            for (int i = 0; i < imageObjects.Length; i++)
                imageObjects[i].SetManager(manager);

            for (int i = 0; i < imageObjectBasePositions.Length; i++)
                imageObjectBasePositions[i].SetManager(manager);
        }
    }
    
    public virtual void UpdateViewDepth(bool forceCalculation)
    {
        // During a camera flight, depth is computed against the transition's destination camera
        // rather than the camera in motion.
        if (activeMenu3DCamera && ((kCameraControl)activeMenu3DCamera).IsFlying())
        {
            TransitionStruct transition = k.cameraManager.GetCurrentTransition();
            
            if (transition != null)
                activeMenu3DCamera = (Menu3DCamera)transition.toCamera;
        }

        if (activeMenu3DCamera)
        {
            for (int i = 0; i < imageObjectBasePositions.Length; i++)
            {
                // Even indices get -1 and odd ones +1, so neighbours alternate in and out.
                // Example: depth 0.4 and ratio 0.3 give index 0 depth -0.4 and size 0.12, and
                // index 1 depth 0.4 and size -0.12.
                int discriminant = 1;
                if (i % 2 == 0)
                    discriminant = -1;

                // A forced pass sets depth and size to 0 and recalculates, skipping the rail
                // checks, dummy swaps and range pass below.
                if (forceCalculation)
                {
                    imageObjectBasePositions[i].SetViewDepth(0);
                    imageObjectBasePositions[i].SetViewSize(0);

                    imageObjectBasePositions[i].UpdateViewDepth(forceCalculation);
                }
                else
                {
                    // A negative minimum, a non-positive maximum or minimum >= maximum falls back
                    // to the fixed viewDepth.
                    if (viewDepthMinimum < 0 || viewDepthMaximum <= 0 || viewDepthMinimum >= viewDepthMaximum)
                    {
                        imageObjectBasePositions[i].SetViewDepth(viewDepth * discriminant);
                        imageObjectBasePositions[i].SetViewSize(viewDepth * viewSizeRatio * discriminant * -1);
                    }
                    else
                    {
                        // A new random depth is rolled only while the base reports 0, so each base
                        // keeps its value. viewDepth itself is overwritten with the latest roll.
                        if (imageObjectBasePositions[i].GetViewDepth() == 0)
                        {
                            viewDepth = UnityEngine.Random.Range(viewDepthMinimum, viewDepthMaximum);
                            imageObjectBasePositions[i].SetViewDepth(viewDepth * discriminant);
                            imageObjectBasePositions[i].SetViewSize(viewDepth * viewSizeRatio * discriminant * -1);
                        }
                    }
                    
                    // For a disabled camera, rail indices are refreshed here, but only while the
                    // cached range is still 0.
                    if (!activeMenu3DCamera.enabled && cameraRailSegmentIndexRange == 0)
                        activeMenu3DCamera.UpdateRailSegmentIndexes();

                    cameraRailSegmentIndexRange = activeMenu3DCamera.GetRailSegmentIndexRange();
                    railIndexDifference = Mathf.Abs(imageObjectBasePositions[i].GetRailSegmentIndex() - activeMenu3DCamera.GetRailSegmentIndex());

                    // The distance wraps around the closed rail. With 100 points, indices 5 and 95
                    // give 90, which exceeds 50 and becomes |90 - 100| = 10.
                    if (railIndexDifference > activeMenu3DCamera.railCurve.data.curveSegmentPoints.Length * 0.5f)
                        railIndexDifference = Mathf.Abs(railIndexDifference - activeMenu3DCamera.railCurve.data.curveSegmentPoints.Length);

                    // Strength ramps up to 1 at half the camera range. Example: range 10 and
                    // difference 2.5 give 0.5, times viewDepthModifier; the 0.0001 floor keeps the
                    // clamp above zero.
                    if (viewDepthFollowCamera)
                        imageObjectBasePositions[i].SetViewDepthStrength(Mathf.Clamp(railIndexDifference / (cameraRailSegmentIndexRange * 0.5f), 0.0001f, 1) * viewDepthModifier);
                
                    // Only bases within the camera's range attempt a dummy swap.
                    if (railIndexDifference < cameraRailSegmentIndexRange)
                        if (datas.Length > 0)
                            SwitchDatas(i);
                }
            }

            // Runs after every swap of the first loop, so the range test reads the reordered
            // imageObjects.
            for (int i = 0; i < imageObjectBasePositions.Length; i++)
            {
                if (!forceCalculation)
                    if (ImageObjectInIndexRange(i))
                        imageObjectBasePositions[i].UpdateViewDepth();
            }
        }
    }

    /// <summary>
    /// Uses the same wrapped distance, but for the image object. In range, its filter display is
    /// attached and the manager receives both rail indices; out of range, the display is detached.
    /// Without a camera it returns false.
    /// </summary>
    public virtual bool ImageObjectInIndexRange(int i)
    {
        if (activeMenu3DCamera)
        {
            cameraRailSegmentIndexRange = activeMenu3DCamera.GetRailSegmentIndexRange();
            railIndexDifference = Mathf.Abs(imageObjects[i].GetRailSegmentIndex() - activeMenu3DCamera.GetRailSegmentIndex());

            if (railIndexDifference > activeMenu3DCamera.railCurve.data.curveSegmentPoints.Length * 0.5f)
                railIndexDifference = Mathf.Abs(railIndexDifference - activeMenu3DCamera.railCurve.data.curveSegmentPoints.Length);

            if (railIndexDifference < cameraRailSegmentIndexRange)
            {
                imageObjects[i].AttachFilterDisplay();
                manager.UpdateProjectRailIndexDifference(imageObjects[i] as Menu3DImagePreview, imageObjects[i].GetRailSegmentIndex(), activeMenu3DCamera.GetRailSegmentIndex());
                return true;
            }
            else
            {
                imageObjects[i].DeatchFilterDisplay();
                return false;
            }
        }

        return false;
    }

    /// <summary>
    /// Acts only when image i holds the project dummy. A dummy before it and real content after it
    /// pull content forward (direction 1); the mirror case pulls backward (-1). Dummies on both
    /// sides, or on neither side, mean no swap.
    /// </summary>
    public virtual bool SwitchDatas(int i)
    {
        if (wall)
        {
            if (wall.GetManager())
            {
                if (imageObjects[i].data == wall.GetManager().data.settings.projectDummy)
                {
                    int previousIndex = GetModIndex(i - 1, imageObjects.Length);
                    int nextIndex = GetModIndex(i + 1, imageObjects.Length);

                    bool switchIt = imageObjects[previousIndex].data == wall.GetManager().data.settings.projectDummy;
                    bool switchItReverse = imageObjects[nextIndex].data == wall.GetManager().data.settings.projectDummy;

                    if (switchIt && !switchItReverse)
                    {
                        SwitchDatas(i, 1);

                        Debug.DrawLine(imageObjects[i].transform.position, activeMenu3DCamera.transform.position, Color.green);

                        return true;
                    }
                    else if (!switchIt)
                    {
                        if (switchItReverse)
                        {
                            SwitchDatas(i, -1);

                            Debug.DrawLine(imageObjects[i].transform.position, activeMenu3DCamera.transform.position, Color.yellow);

                            return true;
                        }
                    }
                }
            }
        }
        
        return false;
    }

    /// <summary>
    /// Walks from i in the given direction, wrapping, until it meets the next dummy, then swaps i
    /// with the last non-dummy before that dummy. Example: length 6, i = 1, direction 1, dummies at
    /// 1 and 4 visits 2 and 3, stops at 4 and swaps 1 with 3. If the very next slot is a dummy, or
    /// no dummy is found, nothing swaps.
    /// </summary>
    public virtual void SwitchDatas(int i, int direction)
    {
        int index;
        int previousOffsetIndex = -1;
        for (int j = 1; j < imageObjects.Length; j++)
        {
            // i + j * direction stays within one length of the array, so GetModIndex's single wrap
            // is enough.
            index = GetModIndex(i + j * direction, imageObjects.Length);

            Debug.DrawLine(imageObjects[index].transform.position, imageObjects[i].transform.position, new Color(1, 1, 1, 0.1f));

            if (imageObjects[index].data == wall.GetManager().data.settings.projectDummy)
            {
                if (previousOffsetIndex > -1)
                    SwitchDatas(i, previousOffsetIndex, imageObjects);

                break;
            }

            previousOffsetIndex = index;
        }
    }

    /// <summary>
    /// The imageObjects parameter hides the field; the caller passes the field, so both name the
    /// same array.
    /// </summary>
    public virtual void SwitchDatas(int i, int previousOffsetIndex, Menu3DImageBase[] imageObjects)
    {
        Debug.DrawLine(imageObjects[i].transform.position, imageObjects[previousOffsetIndex].transform.position, Color.red);

        // Swaps the objects' base positions as well as their array slots, so each base keeps its
        // index while the objects trade places.
        Menu3DImageBasePosition previousImageBasePosition = imageObjects[i].imageBasePosition;
        imageObjects[i].SetImageBasePosition(imageObjects[previousOffsetIndex].imageBasePosition);
        imageObjects[previousOffsetIndex].SetImageBasePosition(previousImageBasePosition);

        Menu3DImageBase previousImageObject = imageObjects[i];
        imageObjects[i] = imageObjects[previousOffsetIndex];
        imageObjects[previousOffsetIndex] = previousImageObject;

        // Reparents both objects and resets their local offset and rotation, so each sits exactly
        // on its new base.
        SetToBase(imageObjects[i]);
        SetToBase(imageObjects[previousOffsetIndex]);

        // The slot that now holds the dummy becomes dummyIndex and the other becomes
        // syntheticIndex; if neither holds the dummy, both stay at 0.
        if (wall && wall.GetManager() && switchImagesOnDummies)
        {
            int syntheticIndex = default(int);
            int dummyIndex = default(int);

            if (imageObjects[i].data == wall.GetManager().data.settings.projectDummy)
            {
                syntheticIndex = previousOffsetIndex;
                dummyIndex = i;
            }

            if (imageObjects[previousOffsetIndex].data == wall.GetManager().data.settings.projectDummy)
            {
                syntheticIndex = i;
                dummyIndex = previousOffsetIndex;
            }

            // Non-synthetic content that is project data gives its image to the dummy. Synthetic
            // category content only replaces a dummy still showing the missing image, using a
            // random project from a random synthetic category.
            if (!RuntimeServices.EqualityOperator(((object)(UnityScript.Lang.UnityRuntimeServices.GetTypeOf(imageObjects[syntheticIndex].data))), typeof(RenderPlayerMenuSyntheticCategoryData)))
            {
                RenderPlayerMenuProjectData projectData = imageObjects[syntheticIndex].data as RenderPlayerMenuProjectData;

                if (projectData)
                    imageObjects[dummyIndex].SetTexture(projectData.image);             
            }
            else if (imageObjects[dummyIndex].GetTexture() == wall.GetManager().data.settings.missingImage)
            {
                RenderPlayerMenuSyntheticCategoryData syntheticCategory = GetRandomSyntheticCategory();

                if (syntheticCategory)
                    imageObjects[dummyIndex].SetTexture(syntheticCategory.projects[UnityEngine.Random.Range(0, syntheticCategory.projects.Length)].image);             
            }
        }
    }

    public virtual RenderPlayerMenuSyntheticCategoryData GetRandomSyntheticCategory()
    {
        if (!wall)
		    return null;
        
        return wall.sceneData.syntheticCategories[UnityEngine.Random.Range(0, wall.sceneData.syntheticCategories.Length)];
    }

    public virtual void SetToBase(Menu3DImageBase imageObject)
    {
        imageObject.transform.parent = imageObject.imageBasePosition.transform;
        imageObject.transform.localPosition = Vector3.zero;
        imageObject.transform.localRotation = Quaternion.identity;

        imageObject.transform.localScale = Vector3.one * 3;
    }

    /// <summary>
    /// Wraps by one length only: with length 6, -1 gives 5 and 6 gives 0, but -7 gives -1.
    /// </summary>
    public virtual int GetModIndex(int index, int length)
    {
        if (index < 0)
            index += length;
        else if (index >= length)
            index -= length;

        return index;
    }

    public virtual void SetWall(Menu3DWall _wall)
    {
        wall = _wall;
    }

    /// <summary>
    /// Add methods do nothing until a manager is set, and they ignore null arguments.
    /// </summary>
    public virtual void AddElement(Menu3DElement element)
    {
        if (manager && element)
            elements = ((Menu3DElement[])(RuntimeServices.AddArrays(typeof(Menu3DElement), elements, new Menu3DElement[] { element })));
    }

    public virtual void AddData(RenderPlayerMenuData data)
    {
        if (manager && data)
            datas = ((RenderPlayerMenuData[])(RuntimeServices.AddArrays(typeof(RenderPlayerMenuData), datas, new RenderPlayerMenuData[] { data })));
    }

    public virtual void AddImageObject(Menu3DImageBase imageObject)
    {
        if (manager && imageObject)
        {
            imageObject.SetRow(this);

            imageObjects = ((Menu3DImageBase[])(RuntimeServices.AddArrays(typeof(Menu3DImageBase), imageObjects, new Menu3DImageBase[] { imageObject })));

            // A base is appended only when the object has one, so the parallel indexing above
            // holds only if every added object carries a base.
            if (imageObject.imageBasePosition)
                imageObjectBasePositions = ((Menu3DImageBasePosition[])(RuntimeServices.AddArrays(typeof(Menu3DImageBasePosition), imageObjectBasePositions, new Menu3DImageBasePosition[] { imageObject.imageBasePosition })));
        }
    }

    /// <summary>
    /// DestroyImmediate removes the child objects in edit mode as well; elements and datas are only
    /// emptied.
    /// </summary>
    public virtual void Reset()
    {
        elements = new Menu3DElement[] { };

        datas = new RenderPlayerMenuData[] { };

        for (int i = 0; i < imageObjects.Length; i++)
        {
            if(imageObjects[i])
                DestroyImmediate(imageObjects[i].gameObject);
        }

        for (int i = 0; i < imageObjectBasePositions.Length; i++)
        {
            if(imageObjectBasePositions[i])
                DestroyImmediate(imageObjectBasePositions[i].gameObject);
        }

        imageObjects = new Menu3DImageBase[] { };
        imageObjectBasePositions = new Menu3DImageBasePosition[] { };
    }

    /// <summary>
    /// Returns the slot whose index is nearest the camera's wrapped rail index, -1 with no slots,
    /// or 0 with no camera. Example: camera at 12.3 and slots at 10.0, 11.6 and 13.2 give distances
    /// 2.3, 0.7 and 0.9, so the result is 1.
    /// </summary>
    public virtual float GetRootIndex()
    {
        if (activeMenu3DCamera)
        {
            int nearestIndex = -1;
            float nearestDistance = float.PositiveInfinity;
            float previewRailSegmentIndex = manager.GetModuloIndex(activeMenu3DCamera.railSegmentIndex, activeMenu3DCamera.railCurve.data.curveSegmentPoints.Length);

            for (float i = 0; i < segmentIndexes.Length; i += 1)
            {
                float distance = Mathf.Abs(previewRailSegmentIndex - segmentIndexes[(int)i]);
                if (distance < nearestDistance)
                {
                    nearestIndex = (int)i;
                    nearestDistance = distance;
                }
            }

            return nearestIndex;
        }

        return 0;
    }

    public virtual void UpdateImageObjects()
    {
        // set up the segments and lengths based on the current wall curve
        if (wall && wall.curve)
        {
            int i;
            // go through and add each point and get the segment lengths
            segmentLengths = new float[] { };
            float curveTotalLength = default(float);
            // Includes the closing segment from the last point back to the first. Example: points
            // (0,0,0), (4,0,0) and (4,3,0) give lengths 4, 3 and 5.
            for (i = 0; i < wall.curve.data.curveSegmentPoints.Length; i += 1)
            {
                int next_i = (int)(i + 1);
                if (next_i >= wall.curve.data.curveSegmentPoints.Length)
                    next_i = 0;

                float segmentLength = (wall.curve.data.curveSegmentPoints[next_i] - wall.curve.data.curveSegmentPoints[(int)i]).magnitude;

                segmentLengths = ((float[])(RuntimeServices.AddArrays(typeof(float), segmentLengths, new float[] { segmentLength })));

                curveTotalLength += segmentLength;
            }

            // make a cicular index around the curve

            float wantedOffset = positionOffset.x;

            segmentIndexes = new float[] { };

            // Slot length is one image width, the product of the prototype, image plane and
            // plane-parent x scales, plus the wall gap. Example: scales 2, 1 and 1.5 with gap 1
            // give 4.
            Vector3 imageObjectPrototypeScale = manager.data.settings.imagePreviewPrototype.transform.localScale;
            float unitLength = imageObjectPrototypeScale.x * manager.data.settings.imagePreviewPrototype.imagePlane.transform.localScale.x * manager.data.settings.imagePreviewPrototype.imagePlane.transform.parent.localScale.x;
            float segment = unitLength + wall.GetGapUnitSize();

            int i2 = 0;
            float minLength = default(float);
            // Walks the looped curve, adding segment lengths into wantedOffset. Each time a full
            // slot fits, it records the fractional point where the slot ends, measured within the
            // previous segment, and minLength tracks how far into that segment the next slot
            // begins. Example: lengths 4, 3 and 5, slot 4 and offset 0 give 1.0, 2.2 and 3.0,
            // which are distances 4, 8 and 12. It loops until there is one slot per image object.
            while (segmentIndexes.Length < imageObjects.Length)
            {
                if (i2 >= segmentLengths.Length)
                    i2 = 0;

                int previous_i2 = i2 - 1;
                if (previous_i2 < 0)
                    previous_i2 = segmentLengths.Length - 1;

                if (wantedOffset >= segment)
                {
                    float renderOffset = (segment - minLength) / segmentLengths[previous_i2];
                    float segmentEnd = previous_i2 + renderOffset;

                    segmentIndexes = ((float[])(RuntimeServices.AddArrays(typeof(float), segmentIndexes, new float[] { segmentEnd })));

                    wantedOffset -= segment;

                    minLength -= segment;
                }
                else
                {
                    minLength = wantedOffset;

                    wantedOffset += segmentLengths[i2];

                    i2++;
                }
            }

            // -1 marks slots that no visible object claimed.
            usedSegmentIndexes = new int[segmentIndexes.Length];
            usedSegmentElements = new Menu3DImageBase[segmentIndexes.Length];

            for (i = 0; i < usedSegmentIndexes.Length; i += 1)
                usedSegmentIndexes[(int)i] = -1;

            // offset to nearest preview...
            int rootIndex = (int)GetRootIndex();

            int usedOffset = 0;

            // Fills outward from the slot nearest the camera, alternating close_i forward and
            // far_i backward with wrapping. Example: 6 objects with rootIndex 2 are visited in the
            // order 2, 1, 3, 0, 4, 5. The used-slot cursors move only past visible objects, so a
            // hidden object is placed at the slot the next visible object on that side takes.
            int close_i = rootIndex, far_i = rootIndex - 1;
            int closeUsed_i = rootIndex, farUsed_i = rootIndex - 1;
            while (usedOffset < imageObjects.Length)
            {
                if (close_i >= segmentIndexes.Length)
                    close_i = 0;

                if (closeUsed_i >= segmentIndexes.Length)
                    closeUsed_i = 0;

                if (far_i < 0)
                    far_i = segmentIndexes.Length - 1;

                if (farUsed_i < 0)
                    farUsed_i = segmentIndexes.Length - 1;
                
                imageObjects[close_i].SetCurveSegmentIndex(segmentIndexes[closeUsed_i], Application.isPlaying ? transitionLength : 0);

                if (!imageObjects[close_i].hidden)
                {
                    usedSegmentIndexes[closeUsed_i] = close_i;
                    usedSegmentElements[closeUsed_i] = imageObjects[close_i];
                    closeUsed_i++;
                }

                close_i++;
                usedOffset++;

                // Stops as soon as every object is handled, before the two cursors meet and
                // revisit objects.
                if (usedOffset >= imageObjects.Length)
                    return;

                imageObjects[far_i].SetCurveSegmentIndex(segmentIndexes[farUsed_i], Application.isPlaying ? transitionLength : 0);
                if (!imageObjects[far_i].hidden)
                {
                    usedSegmentIndexes[farUsed_i] = far_i;
                    usedSegmentElements[farUsed_i] = imageObjects[far_i];
                    farUsed_i--;
                }

                far_i--;
                usedOffset++;

                if (usedOffset >= imageObjects.Length)
                    return;
            }
        }
    }

    /// <summary>
    /// The curve point at the fractional index, shifted by positionOffset.y along the base's up
    /// axis and by z along its forward axis.
    /// </summary>
    public virtual Vector3 GetImageObjectPosition(Menu3DImageBasePosition imageObjectPosition, float segmentIndex)
    {
        Vector3 worldPosition = GetVectorByFloatIndex(wall.curve.data.curveSegmentPoints, segmentIndex);
        return 
            worldPosition +
            imageObjectPosition.transform.up * positionOffset.y +
            imageObjectPosition.transform.forward * positionOffset.z;
    }

    /// <summary>
    /// The tangent a spans half a segment on each side of the index; below 0.5 it starts at the
    /// index itself, keeping the backward sample non-negative. Facing b is the normal plus an up
    /// tilt, the up vector is Cross(b, a), and a zero b yields identity.
    /// </summary>
    public virtual Quaternion GetImageObjectRotation(Menu3DImageBasePosition imageObjectPosition, float segmentIndex)
    {
        Vector3 a;

        if (segmentIndex >= 0.5f)
            a = GetVectorByFloatIndex(wall.curve.data.curveSegmentPoints, segmentIndex + 0.5f) - GetVectorByFloatIndex(wall.curve.data.curveSegmentPoints, segmentIndex - 0.5f);
        else
            a = GetVectorByFloatIndex(wall.curve.data.curveSegmentPoints, segmentIndex + 0.5f) - GetVectorByFloatIndex(wall.curve.data.curveSegmentPoints, segmentIndex);

        Vector3 normal = GetVectorByFloatIndex(wall.curve.data.curveSegmentNormals, segmentIndex);

        Vector3 b = normal + imageObjectPosition.transform.up * positionOffset.y * facingCenterStrength;
        Vector3 c = Vector3.Cross(a, b) * -1;

        Quaternion rotation;

        if (b != Vector3.zero)
        {
            Debug.DrawLine(imageObjectPosition.transform.position, imageObjectPosition.transform.position + b.normalized * a.magnitude, Color.red);
            rotation = Quaternion.LookRotation(b, c);
        }
        else
        {
            rotation = Quaternion.identity;
        }

        return rotation;
    }

    /// <summary>
    /// Only x and y are replaced; z keeps its inspector value.
    /// </summary>
    public virtual void SetPositionOffset(Vector2 _positionOffset)
    {
        positionOffset.x = _positionOffset.x;
        positionOffset.y = _positionOffset.y;
    }

    /// <summary>
    /// Wraps a too-large index back into range and blends linearly between the point below and the
    /// next one, wrapping that next point to 0. Example: with 3 points, 4.25 becomes 1.25, a
    /// quarter of the way from point 1 to point 2, and 2.5 blends point 2 with point 0.
    /// </summary>
    public virtual Vector3 GetVectorByFloatIndex(Vector3[] vectors, float index)
    {
        while (index >= vectors.Length)
            index -= vectors.Length;

        float index1 = Mathf.Floor(index);
        int index2 = (int)(index1 + 1);

        while (index2 >= vectors.Length)
            index2 -= vectors.Length;

        float offsetIndex = index - index1;

        Vector3 v1 = vectors[(int)index1];
        Vector3 v2 = vectors[index2];

        return Vector3.Lerp(v1, v2, offsetIndex);
    }

    public virtual void Main() { }
}
