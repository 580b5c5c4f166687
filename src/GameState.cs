/*
 * The states of a level and the causes that fail it.
 */
using UnityEngine;
using System;

public enum GameState { gsReady, gsPlaying, gsFinished }

public enum CauseOfDeath { codFall, codBullet, codFF, codAcid }
