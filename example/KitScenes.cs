using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Gamestrap;
using NavMeshExtension;

/// <summary>
/// The two example scenes of the bundled kits, reached only with `scene NAME`.
/// </summary>
public static partial class Scenes
{
    static void RegisterKits()
    {
        // The tap marker AgentController instantiates once.
        Host.RegisterPrefab("NavMesh/Pointer", () => new GameObject("Pointer"));
        Host.RegisterScene("Gamestrap", BuildGamestrap);
        Host.RegisterScene("NavMesh", BuildNavMesh);
    }

    /// <summary>
    /// Gamestrap UI kit: a pause toggle driving the pause panel, a gradient image, a shadowed text
    /// and a button back to the main menu.
    /// </summary>
    static void BuildGamestrap()
    {
        Add<GSAppExampleControl>(Obj("GSAppExampleControl"));
        GameObject panel = Obj("PausePanel");
        Add<Animator>(panel);
        GameplayUI gameplay = Add<GameplayUI>(Obj("GameplayUI"));
        gameplay.pausePanel = panel;

        GameObject toggleObj = Obj("PauseToggle");
        Add<Image>(toggleObj);
        Toggle toggle = Add<Toggle>(toggleObj);
        ToggleButtonIcon icon = Add<ToggleButtonIcon>(toggleObj);
        icon.onIcon = Blank("on");
        icon.offIcon = Blank("off");
        toggle.onValueChanged.AddListener(isOn => gameplay.Pause = isOn);

        GameObject image = Obj("GradientImage");
        Add<Image>(image);
        GradientEffect gradient = Add<GradientEffect>(image);
        gradient.top = Color.red;
        gradient.bottom = Color.blue;

        GameObject label = Obj("ShadowText");
        Add<Text>(label).text = "Hi";
        Add<ShadowEffect>(label);

        GameObject transition = Obj("TransitionBtn");
        Add<Button>(transition);
        Add<SceneTransitionsButton>(transition).sceneName = ESceneNames.MainMenu;
    }

    /// <summary>
    /// NavMesh Extension kit: a camera looking straight down at a 100 x 100 ground whose top is at
    /// y 0, one portal pair, and an agent that walks to where the ground is tapped, through the
    /// portals (the screen centre is the origin, 1 unit is about 47 pixels).
    /// </summary>
    static void BuildNavMesh()
    {
        GameObject cam = Obj("Main Camera", null, "MainCamera");
        Add<Camera>(cam).fieldOfView = 60f;
        cam.transform.position = new Vector3(0f, 20f, 0f);
        cam.transform.rotation = Quaternion.Euler(90f, 0f, 0f);

        GameObject ground = Obj("Ground");
        BoxCollider box = Add<BoxCollider>(ground);
        box.center = new Vector3(0f, -0.5f, 0f);
        box.size = new Vector3(100f, 1f, 100f);

        GameObject portalIn = Obj("PortalIn");
        portalIn.transform.position = new Vector3(0f, 0f, -5f);
        GameObject portalOut = Obj("PortalOut");
        portalOut.transform.position = new Vector3(5f, 0f, 0f);
        Add<PortalManager>(Obj("PortalManager")).portals = new Transform[] { portalIn.transform, portalOut.transform };

        GameObject agentObj = Obj("Agent");
        agentObj.transform.position = new Vector3(-5f, 0f, -5f);
        NavMeshAgent agent = Add<NavMeshAgent>(agentObj);
        agent.speed = 3.5f;
        Add<AgentController>(agentObj).pointer = (GameObject)Resources.Load("NavMesh/Pointer");
        Add<AgentAnimator>(agentObj);
        Add<Animator>(agentObj);
    }

    static Sprite Blank(string name)
    {
        Sprite sprite = new Sprite();
        sprite.name = name;
        return sprite;
    }
}
