// Stand-in for the iTween animation plug-in: FadeFrom, a time-based fade of the object's widgets and materials from an alpha back to their own.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    float mFrom;
    float mTime;
    float mDelay;
    float mElapsed;
    List<UIWidget> mWidgets = new List<UIWidget>();
    List<float> mWidgetAlphas = new List<float>();
    List<Material> mMaterials = new List<Material>();
    List<float> mMaterialAlphas = new List<float>();

    // Sets the alpha of the object and its children to args["alpha"] at once, then fades it back
    // to what it was over args["time"] seconds, after args["delay"] seconds.
    public static void FadeFrom(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.mFrom = Number(args, "alpha", 0f);
        tween.mTime = Number(args, "time", 1f);
        tween.mDelay = Number(args, "delay", 0f);
        foreach (UIWidget w in target.GetComponentsInChildren<UIWidget>(true))
        {
            tween.mWidgets.Add(w);
            tween.mWidgetAlphas.Add(w.alpha);
        }
        foreach (Renderer r in target.GetComponentsInChildren<Renderer>(true))
        {
            if (r.material != null)
            {
                tween.mMaterials.Add(r.material);
                tween.mMaterialAlphas.Add(r.material.color.a);
            }
        }
        tween.Apply(0f);
    }

    static float Number(Hashtable args, string key, float otherwise)
    {
        return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : otherwise;
    }

    void Update()
    {
        mElapsed += Time.deltaTime;
        float t = (mTime > 0f) ? Mathf.Clamp01((mElapsed - mDelay) / mTime) : 1f;
        Apply(t);
        if (t >= 1f)
        {
            Destroy(this);
        }
    }

    // t runs from 0 (the "from" alpha) to 1 (each one's own alpha).
    void Apply(float t)
    {
        for (int i = 0; i < mWidgets.Count; i++)
        {
            mWidgets[i].alpha = Mathf.Lerp(mFrom, mWidgetAlphas[i], t);
        }
        for (int i = 0; i < mMaterials.Count; i++)
        {
            Color c = mMaterials[i].color;
            c.a = Mathf.Lerp(mFrom, mMaterialAlphas[i], t);
            mMaterials[i].color = c;
        }
    }
}
