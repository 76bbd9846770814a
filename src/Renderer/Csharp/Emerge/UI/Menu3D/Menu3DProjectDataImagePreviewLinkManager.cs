/*
 * Keeps one record per project id that links a project data object to the image previews showing
 * it, so one image can reach all of them. AddProjectDataImagePreviewLink registers a preview,
 * reusing a null slot before it grows the array. GetProjectDataImagePreviewLinks looks a record up
 * by id and falls back to scanning the array. UpdateImagePlane copies the project's image into the
 * record and asks each linked preview to redraw, and GetPreloadedImage returns that copied image.
 * The hashtable and the array hold the same record instances, so a change made through one shows
 * in the other.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;
using RuntimeServices = Boo.Lang.Runtime.RuntimeServices;

/// <summary>
/// The record is a class, so the table and the array share one instance rather than holding copies.
/// </summary>
[Serializable]
public class Menu3DProjectDataImagePreviewLinkStruct
{
    public RenderPlayerMenuProjectData projectData;
    public Menu3DImagePreview[] previews;

    public Texture2D image;

    public Menu3DProjectDataImagePreviewLinkStruct(RenderPlayerMenuProjectData projectData, Menu3DImagePreview[] previews)
    {
        this.previews = new Menu3DImagePreview[] { };
        this.projectData = projectData;
        // Array assignment stores the caller's array reference, so slot writes made later in
        // AddProjectDataImagePreviewLink land in that same array.
        this.previews = previews;
    }
}

[Serializable]
public class Menu3DProjectDataImagePreviewLinkManager : MonoBehaviour
{
    /// <summary>
    /// Append-only list of every record, scanned when the hashtable has no entry for an id.
    /// </summary>
    Menu3DProjectDataImagePreviewLinkStruct[] projectDataImagePreviewLinks = new Menu3DProjectDataImagePreviewLinkStruct[] { };
    /// <summary>
    /// Keyed by projectData.id, so two project objects with the same id share one record.
    /// </summary>
    Hashtable projectDataImagePreviewLinkTable = new Hashtable();

    public virtual void Start() { }
    public virtual void Update() { }

    public virtual void AddProjectDataImagePreviewLink(RenderPlayerMenuProjectData projectData, Menu3DImagePreview thisPreview)
    {
        // Hashtable's indexer gives null for a missing key, which sends a first registration for
        // an id down this branch.
        if (RuntimeServices.EqualityOperator((((Menu3DProjectDataImagePreviewLinkStruct)projectDataImagePreviewLinkTable[projectData.id])), null))
        {
            Menu3DProjectDataImagePreviewLinkStruct projectDataImagePreviewLink = new Menu3DProjectDataImagePreviewLinkStruct(projectData, new Menu3DImagePreview[] { thisPreview });

            projectDataImagePreviewLinkTable[projectData.id] = projectDataImagePreviewLink;

            // AddArrays returns a new array with the record appended, so the record now sits in
            // both collections.
            projectDataImagePreviewLinks = ((Menu3DProjectDataImagePreviewLinkStruct[])(RuntimeServices.AddArrays(typeof(Menu3DProjectDataImagePreviewLinkStruct), projectDataImagePreviewLinks, new Menu3DProjectDataImagePreviewLinkStruct[] { projectDataImagePreviewLink })));
        }
        else
        {
            Menu3DProjectDataImagePreviewLinkStruct projectDataImagePreviewLink = ((Menu3DProjectDataImagePreviewLinkStruct)(RuntimeServices.Coerce(projectDataImagePreviewLinkTable[projectData.id], typeof(Menu3DProjectDataImagePreviewLinkStruct))));
            
            // Points the record at the newest project object for this id, so later image reads
            // come from it.
            projectDataImagePreviewLink.projectData = projectData;
            bool foundEmpty = false;
            // The first null slot is filled before anything is appended. Example: [A, null, B]
            // plus C becomes [A, C, B].
            for (int i = 0; i < projectDataImagePreviewLink.previews.Length; i++)
            {
                if (projectDataImagePreviewLink.previews[i] == null)
                {
                    projectDataImagePreviewLink.previews[i] = thisPreview;
                    foundEmpty = true;
                    break;
                }
            }

            // Appends only when no null slot exists, so [A, B] plus C becomes [A, B, C]. If
            // previews is null, the preview is not recorded.
            if (!foundEmpty)
                if (!RuntimeServices.EqualityOperator(projectDataImagePreviewLink.previews, null))
                    projectDataImagePreviewLink.previews = ((Menu3DImagePreview[])(RuntimeServices.AddArrays(typeof(Menu3DImagePreview), ((Menu3DImagePreview[])projectDataImagePreviewLink.previews), ((Menu3DImagePreview[])new Menu3DImagePreview[] { thisPreview }))));
        }
    }

    public virtual Menu3DProjectDataImagePreviewLinkStruct GetProjectDataImagePreviewLinks(RenderPlayerMenuProjectData projectData)
    {
        // On a table miss, scans the array by object reference and caches any match under the id,
        // so the next lookup hits the table.
        if (RuntimeServices.EqualityOperator((((Menu3DProjectDataImagePreviewLinkStruct)projectDataImagePreviewLinkTable[projectData.id])), null))
        {
            for (int i = 0; i < projectDataImagePreviewLinks.Length; i++)
            {
                if (projectDataImagePreviewLinks[i].projectData == projectData)
                {
                    projectDataImagePreviewLinkTable[projectData.id] = projectDataImagePreviewLinks[i];

                    return projectDataImagePreviewLinks[i];
                }
            }
        }
        else
        {
            Menu3DProjectDataImagePreviewLinkStruct projectDataImagePreviewLink = ((Menu3DProjectDataImagePreviewLinkStruct)(RuntimeServices.Coerce(projectDataImagePreviewLinkTable[projectData.id], typeof(Menu3DProjectDataImagePreviewLinkStruct))));
            
            return projectDataImagePreviewLink;
        }

        // Null means neither the table nor the array knows this project.
        return null;
    }

    public virtual void UpdateImagePlane(Menu3DImagePreview downloadLowImage)
    {
        if (downloadLowImage != null)
        {
            // The as cast yields null for data that is not project data, and the overload then
            // does nothing.
            RenderPlayerMenuProjectData thisProjectData = (downloadLowImage.data as RenderPlayerMenuProjectData);
            UpdateImagePlane(thisProjectData);
        }
    }

    public virtual void UpdateImagePlane(RenderPlayerMenuProjectData projectData)
    {
        if (projectData != null)
        {
            Menu3DProjectDataImagePreviewLinkStruct projectDataImagePreviewLink = GetProjectDataImagePreviewLinks(projectData);
            int i;
            if (!RuntimeServices.EqualityOperator(projectDataImagePreviewLink, null))
            {
                // Snapshots the project's current image, which GetPreloadedImage returns later.
                if (projectDataImagePreviewLink.projectData != null)
                    projectDataImagePreviewLink.image = projectDataImagePreviewLink.projectData.image;

                if (!RuntimeServices.EqualityOperator(projectDataImagePreviewLink, null))
                    if (!RuntimeServices.EqualityOperator(projectDataImagePreviewLink.previews, null))
                        for (i = 0; i < projectDataImagePreviewLink.previews.Length; i++)
                            projectDataImagePreviewLink.previews[i].UpdateImagePlane();
            }
        }
    }

    public virtual Texture2D GetPreloadedImage(RenderPlayerMenuProjectData projectData)
    {
        // ToBool on the entry tests whether the id was ever registered; an unknown id returns
        // null.
        if (RuntimeServices.ToBool(projectDataImagePreviewLinkTable[projectData.id]))
        {
            Menu3DProjectDataImagePreviewLinkStruct projectDataImagePreviewLink = ((Menu3DProjectDataImagePreviewLinkStruct)(RuntimeServices.Coerce(projectDataImagePreviewLinkTable[projectData.id], typeof(Menu3DProjectDataImagePreviewLinkStruct))));
            return projectDataImagePreviewLink.image;
        }

        return null;
    }
}
