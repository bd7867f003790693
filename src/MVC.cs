/*
 * Forms a string-keyed event hub between models, views and controllers. Models and views register
 * by Name in static dictionaries, and an event name can map to a controller type. SendEvent first
 * creates a new controller for a mapped event and runs Execute. It then calls HandleEvent on every
 * registered view whose AttentionList holds that event name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class View : MonoBehaviour
{
    public abstract string Name { get; }
    [HideInInspector]
    public List<string> AttentionList = new List<string>();
    public abstract void HandleEvent(string name, object data);

    public virtual void RegisterAttentionEvent()
    {
    }


    protected void SendEvent(string eventName, object data = null)
    {
        MVC.SendEvent(eventName, data);
    }

    protected T GetModel<T>() where T : Model
    {
        return MVC.GetModel<T>();
    }
}

public abstract class Model
{
    public abstract string Name { get; }

    protected void SendEvent(string eventName, object data = null)
    {
        MVC.SendEvent(eventName, data);
    }
}

public abstract class Controller
{
    public abstract void Execute(object data);

    protected T GetModel<T>() where T : Model
    {
        return MVC.GetModel<T>();
    }

    protected T GetView<T>() where T : View
    {
        return MVC.GetView<T>();
    }

    protected void RegisterModel(Model model)
    {
        MVC.RegisterModel(model);
    }

    protected void RegisterView(View view)
    {
        MVC.RegisterView(view);
    }

    protected void RegisterController(string eventName, Type controllerType)
    {
        MVC.RegisterController(eventName, controllerType);
    }
}

public static class MVC
{
    public static Dictionary<string, Model> Models = new Dictionary<string, Model>();
    public static Dictionary<string, View> Views = new Dictionary<string, View>();
    public static Dictionary<string, Type> CommandMap = new Dictionary<string, Type>();

    /// <summary>
    /// A view registered under a name already in use replaces the old one. RegisterAttentionEvent
    /// runs before the view is stored, so its list is filled before it can get events.
    /// </summary>
    public static void RegisterView(View view)
    {
        if (Views.ContainsKey(view.Name))
        {
            Views.Remove(view.Name);
        }

        view.RegisterAttentionEvent();

        Views[view.Name] = view;
    }

    public static void RegisterModel(Model model)
    {
        // A model with a name already in use overwrites the earlier one.
        Models[model.Name] = model;
    }

    public static void RegisterController(string eventName, Type controllerType)
    {
        // Each event maps to one controller type; a later registration replaces the earlier one.
        CommandMap[eventName] = controllerType;
    }

    public static T GetModel<T>() where T : Model
    {
        // Returns the first model whose type is T or derives from it, in dictionary order, or null
        // when none matches.
        foreach (var v in Models.Values)
        {
            if (v is T)
            {
                return (T)v;
            }
        }

        return null;
    }

    public static T GetView<T>() where T : View
    {
        foreach (var v in Views.Values)
        {
            if (v is T)
            {
                return (T)v;
            }
        }

        return null;
    }

    public static void SendEvent(string eventName, object data = null)
    {
        // Activator.CreateInstance needs a parameterless constructor. A new controller is made for
        // each event, so no controller state carries over between events.
        if (CommandMap.ContainsKey(eventName))
        {
            //Láy RA COTROLLER TU EVENT 

            Type controllerType = CommandMap[eventName];

            //Tao Trong cai cotroller

            Controller controller = Activator.CreateInstance(controllerType) as Controller;

            //Execute command

            controller.Execute(data);

        }

        // Views are called after the controller has run, so they see any model changes it made.
        foreach (var view in Views.Values)
        {
            if (view.AttentionList.Contains(eventName))
            {
                view.HandleEvent(eventName, data);
            }
        }

    }
}
