// Stand-in for the iTween tween library: the four calls the scripts make, run on scaled time. Each
// tween is a component on its target that moves the target by an offset and takes the offset back
// when it ends, so the scripts' own changes to the same values stay.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    static readonly List<iTween> running = new List<iTween>();

    string tweenName;
    bool shake;
    Vector3 amount;
    float time;
    float elapsed;
    Vector3 applied;
    string onComplete;
    GameObject onCompleteTarget;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    /// <summary>Punches the local scale by amount and brings it back within time.</summary>
    public static void PunchScale(GameObject target, Vector3 amount, float time)
    {
        Launch(target, false, amount, time, new Hashtable());
    }

    /// <summary>Shakes the position by up to amount for time, then sends oncomplete to oncompletetarget.</summary>
    public static void ShakePosition(GameObject target, Hashtable args)
    {
        Launch(target, true, (Vector3)args["amount"], (float)args["time"], args);
    }

    public static void StopByName(string name)
    {
        foreach (iTween tween in running.ToArray())
        {
            if (tween && tween.tweenName == name)
            {
                tween.Apply(Vector3.zero);
                running.Remove(tween);
                Destroy(tween);
            }
        }
    }

    static void Launch(GameObject target, bool shake, Vector3 amount, float time, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.shake = shake;
        tween.amount = amount;
        tween.time = time;
        tween.tweenName = args["name"] as string;
        tween.onComplete = args["oncomplete"] as string;
        tween.onCompleteTarget = args["oncompletetarget"] as GameObject ?? target;
        running.RemoveAll(t => !t);
        running.Add(tween);
    }

    void Update()
    {
        if (!running.Contains(this))
        {
            return;
        }
        elapsed += Time.deltaTime;
        float left = 1f - Mathf.Clamp01(elapsed / time);
        if (left <= 0f)
        {
            Apply(Vector3.zero);
            running.Remove(this);
            Destroy(this);
            if (onComplete != null)
            {
                onCompleteTarget.SendMessage(onComplete);
            }
        }
        else if (shake)
        {
            Apply(Vector3.Scale(amount, new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f))));
        }
        else
        {
            Apply(amount * (Mathf.Sin(elapsed / time * Mathf.PI * 3f) * left));
        }
    }

    void Apply(Vector3 offset)
    {
        if (shake)
        {
            transform.position += offset - applied;
        }
        else
        {
            transform.localScale += offset - applied;
        }
        applied = offset;
    }
}
