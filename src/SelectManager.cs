/*
 * Tracks a swipe selection of cards driven by the first touch. Update sets isdrag once touch 0
 * moves. On release or cancel, Update clears isdrag, runs CancelSelect and empties both lists.
 * CancleSelect adds a card at any time, while SelectCard acts only during a drag. Each added
 * card's name is read with int.Parse, so names must be integer strings.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class SelectManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the last SelectManager to wake is the one stored.
    /// </summary>
    public static SelectManager Instance;

    /// <summary>
    /// Parallel lists: entry i of selectedNumbers is the parsed name of card i in selectedCards, so
    /// every add and removal touches both.
    /// </summary>
    private List<Transform> selectedCards = new List<Transform>();
    private List<int> selectedNumbers = new List<int>();
    /// <summary>
    /// Downposition defaults to 0 and Upposition is 34; these are the two local Y heights that
    /// CancelSelect swaps between.
    /// </summary>
    private float Downposition;
    private float Upposition = 34;
    private bool isdrag;
    private bool isAdd;

    private void CancelSelect()
    {
        isAdd = false;
        for (int i = 0; i < selectedCards.Count; i++)
        {
            // Flips each card's height over 0.3 seconds with DOTween. A card exactly at
            // Downposition moves to Upposition and any other goes to Downposition, so y 0 becomes
            // 34 and y 34 becomes 0.
            float y = selectedCards[i].localPosition.y == Downposition
                ? Upposition
                : Downposition;
            selectedCards[i].DOLocalMoveY(y, 0.3f);
            selectedCards[i].GetComponent<CardMove>().SetSelected(false);
        }
    }

    private void SetInstance()
    {
        Instance = this;
    }

    private void Awake()
    {
        Instance = this;
    }

    private void CardReset()
    {
        isAdd = false;
        for (int i = 0; i < selectedCards.Count; i++)
        {
            float y = selectedCards[i].localPosition.y == Downposition
                ? Upposition
                : Downposition;
            selectedCards[i].DOLocalMoveY(y, 0.3f);
            selectedCards[i].GetComponent<CardMove>().SetSelected(false);
        }
    }

    void Start()
    {
        selectedCards = new List<Transform>();
        isdrag = false;
        selectedCards.Clear();
    }

    void Update()
    {
        if (Input.touchCount == 0)
        {
            return;
        }
        if (Input.GetTouch(0).phase == TouchPhase.Moved)
        {
            isdrag = true;
        }
        if (Input.GetTouch(0).phase == TouchPhase.Ended ||Input.GetTouch(0).phase == TouchPhase.Canceled)
        {
            isdrag = false;
            // On release or cancel the cards are moved back and unlit, then both lists are emptied.
            CancelSelect();
            selectedCards.Clear();
            selectedNumbers.Clear();
        }    
    }
    public void SelectCard(Transform item)
    {
        Debug.Log("当前拖拽状态" + isdrag);
        // Acts only after touch 0 has moved since the last release, so a plain press without
        // movement adds nothing here.
        if (isdrag)
        {
            // Revisiting a card already in the list steps back by unlighting and dropping the last
            // added card, which need not be item itself.
            if (selectedCards.Contains(item))
            {
                selectedCards[selectedCards.Count - 1].GetComponent<CardMove>().SetSelected(false);
                selectedCards.RemoveAt(selectedCards.Count - 1);
                selectedNumbers.RemoveAt(selectedNumbers.Count - 1);
            }
            else
            {
                selectedCards.Add(item);
                selectedNumbers.Add(int.Parse(item.name));
                item.GetComponent<CardMove>().SetSelected(true);
            }
        }
    }
    private void Start2()
    {
        selectedCards = new List<Transform>();
        isdrag = false;
        selectedCards.Clear();
    }
    public void SelectCard2(Transform item)
    {
        Debug.Log("当前拖拽状态" + isdrag);
        if (isdrag)
        {
            if (selectedCards.Contains(item))
            {
                selectedCards[selectedCards.Count - 1].GetComponent<CardMove>().SetSelected(false);
                selectedCards.RemoveAt(selectedCards.Count - 1);
                selectedNumbers.RemoveAt(selectedNumbers.Count - 1);
            }
            else
            {
                selectedCards.Add(item);
                selectedNumbers.Add(int.Parse(item.name));
                item.GetComponent<CardMove>().SetSelected(true);
            }
        }
    }


    /// <summary>
    /// Adds and lights the card whether or not a drag is in progress and sets isAdd. No Contains
    /// check is made, so the same card can be stored more than once.
    /// </summary>
    public void CancleSelect(Transform item)
    {
        selectedCards.Add(item);
        selectedNumbers.Add(int.Parse(item.name));
        item.GetComponent<CardMove>().SetSelected(true);
        Debug.Log("当前点击起来的卡组为" + selectedCards.Count);
        isAdd = true;
    }
    /// <summary>
    /// Performs the same steps as CancleSelect.
    /// </summary>
    public void cancle(Transform item)
    {
        selectedCards.Add(item);
        selectedNumbers.Add(int.Parse(item.name));
        item.GetComponent<CardMove>().SetSelected(true);
        Debug.Log("当前点击起来的卡组为" + selectedCards.Count);
        isAdd = true; ;
    }

    private void update2()
    {
        if (Input.touchCount == 0)
        {
            return;
        }
        if (Input.GetTouch(0).phase == TouchPhase.Moved)
        {
            isdrag = true;
        }
        if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
        {
            isdrag = false;
            CancelSelect();
            selectedCards.Clear();
        }
    }


}
