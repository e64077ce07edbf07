/*
 * Shells so the game compiles; each later issue moves its classes out into their own files with
 * real behaviour. Nothing else goes here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UiLib;

// ---------------------------------------------------------------- product, user, login


// ---------------------------------------------------------------- data and utilities



// ---------------------------------------------------------------- KA UI
