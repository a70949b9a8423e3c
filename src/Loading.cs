/*
 * Loading overlay whose component starts disabled; GameUIMediator shows and hides it.
 */
using UnityEngine;

public class Loading : BaseUI 
{
    void Awake()
    {
        enabled = false;
    }
} 
