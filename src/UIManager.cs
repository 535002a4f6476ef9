/*
 * A lazily created plain singleton, not a MonoBehaviour, that keeps one panel instance per
 * UIPanelType and a stack of open panels. GetPanel loads a missing panel from Resources under the
 * scene's "Canvas". PushPanel pauses the current top panel before entering and pushing the new
 * one. PopPanel exits the top panel and resumes the one left beneath. The first GetPanel after the
 * canvas is gone finds the new "Canvas" and empties both collections.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIManager
{
    private static UIManager instance;
    public static UIManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIManager();
            }
            return instance;
        }
    }

    private Transform canvasTransform;
    public Dictionary<UIPanelType, BasePanel> panelDict = new Dictionary<UIPanelType, BasePanel>();
    public Stack<BasePanel> panelStack = new Stack<BasePanel>();

    /// <summary>
    /// 获取面板，没有则从预制体创建
    /// </summary>
    public BasePanel GetPanel(UIPanelType panelType)
    {
        //场景重新加载后旧的画布和面板已销毁
        if (canvasTransform == null)
        {
            canvasTransform = GameObject.Find("Canvas").transform;
            panelDict.Clear();
            panelStack.Clear();
        }
        BasePanel panel;
        if (!panelDict.TryGetValue(panelType, out panel))
        {
            // The path uses the enum value's name, so UIPanelType.X loads "UI/Panel/X".
            GameObject instPanel = Object.Instantiate(Resources.Load<GameObject>("UI/Panel/" + panelType));
            // Passing false keeps the prefab's local layout relative to the canvas rather than its
            // world position.
            instPanel.transform.SetParent(canvasTransform, false);
            panel = instPanel.GetComponent<BasePanel>();
            panelDict.Add(panelType, panel);
        }
        return panel;
    }

    /// <summary>
    /// 面板入栈显示
    /// </summary>
    public void PushPanel(UIPanelType panelType)
    {
        BasePanel panel = GetPanel(panelType);
        // The first panel pushed has no panel below it to pause.
        if (panelStack.Count > 0)
        {
            panelStack.Peek().OnPause();
        }
        panel.OnEnter();
        panelStack.Push(panel);
    }

    /// <summary>
    /// 面板出栈关闭
    /// </summary>
    public void PopPanel()
    {
        // Popping an empty stack does nothing.
        if (panelStack.Count <= 0)
        {
            return;
        }
        panelStack.Pop().OnExit();
        if (panelStack.Count > 0)
        {
            panelStack.Peek().OnResume();
        }
    }
}
