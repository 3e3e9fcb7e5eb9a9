/*
 * Holds two serialized lists, booleans and strings, that can be edited in the Inspector.
 */
using System.Collections.Generic;
using UnityEngine;

public class MsgSender : MonoBehaviour
{
    public List<bool> worksInEditor = new List<bool>();
    public List<string> msgs = new List<string>();
}
