/*
 * Collects components whose type implements an interface named IInit and calls Init on each of
 * them in InitComps.Awake, in the order they were registered. The static accessor finds an
 * existing InitComps in the scene or creates one on a new GameObject. IInitComponent guarantees
 * that InitComponent runs at most once, however many times Init is called.
 */
using System.Collections.Generic;
using UnityEngine;

public class InitComps : MonoBehaviour
{
    private static InitComps _instance = null;
    private static InitComps instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<InitComps>();
            }
            if (_instance == null)
            {
                _instance = new GameObject("InitComps").AddComponent<InitComps>();
            }
            return _instance;
        }
    }
    public List<Component> initComponents = new List<Component>();

    public static void AddInitComponentStatic(Component script)
    {
        instance.AddInitComponent(script);
    }

    public void AddInitComponent(Component script)
    {
        // The interface is looked up by name, so components of other types are ignored without
        // raising an error.
        if (script.GetType().GetInterface("IInit") != null)
        {
            if (!initComponents.Contains(script))
            {
                initComponents.Add(script);
            }
        }
    }

    void Awake()
    {
        print("Called");
        for (int i = 0; i < initComponents.Count; i++)
        {
            // Entries that are null, such as destroyed or unassigned slots, are skipped.
            if (initComponents[i] == null) continue;
            ((IInit)initComponents[i]).Init();
        }
    }
}

public abstract class IInitComponent : MonoBehaviour, IInit
{
    private bool _i_ = true;
    public void Init()
    {
        // The flag starts true and is cleared after the first call, so repeated Init calls do
        // nothing.
        if (_i_)
        {
            InitComponent();
            _i_ = false;
        }
    }

    protected abstract void InitComponent();
    protected virtual void ValidateEditor() { }
}
