/*
 * Declares an XUi controller whose constructor, Init and OnClose only pass through to the
 * XUiController base, adding no state or logic of its own.
 */
using System;
using RWG2.Enumerations;
using RWG2.Network;
using RWG2.PathGenerators;
using RWG2.PathGenerators.ControlPoints;
using RWG2.Rules;
using RWG2.Rules.Actions;
using RWG2.Rules.Behavior;
using RWG2.Rules.Selectors;
using UnityEngine;
using Random = System.Random;

    public class RWGEditorWindowGroup : XUiController
    {
        public RWGEditorWindowGroup()
        {
        }

        public override void Init()
        {
            base.Init();
        }

        public override void OnClose()
        {
            base.OnClose();
        }

    }
