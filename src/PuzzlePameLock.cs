/*
 * A tag-placement puzzle lock on a grid of trigger images. With the princess or prince tag item
 * selected in the bag, clicking a cell toggles that tag on or off; with neither selected, the
 * click clears the cell. Each cell's value in m_MyKey picks its sprite from m_Sprites, and the
 * lock opens when every cell equals m_Key. OpenInit shows the solution sprites and tilts the
 * background at once. LockOpen tilts the background over 0.5 s, disables the listed raycasts and
 * removes both tag items from the bag before calling the base LockOpen.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class PuzzlePameLock : LockSpriteBase
{
    public Image m_puzzleBgImage;
    /// <summary>
    /// Cells per row, used for the row-boundary test in getEqual3ForIndex.
    /// </summary>
    int m_row = 6;

    int m_list = 6;
    public override void Close()
    {
        base.Close();
    }
    protected override void OpenInit()
    {
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            // Solved view: the sprite index comes from the key value, so m_Sprites needs entries 0
            // to 2.
            m_Triggers[i].sprite = m_Sprites[m_Key[i]];
        }
        base.OpenInit();

        // A zero duration sets the 8-degree tilt immediately.
        m_puzzleBgImage.transform.DORotate(new Vector3(0, 0, 8), 0);
    }
    public override void Btn_TriggerClick(int index)
    {
        SoundManager.Instance.PlayEffect(m_touchSoundName);                         
         Window_Bag window_bag =  WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
         if (window_bag.IsSelect("M1PrincessTags"))
         {
             // Toggle example: with the princess tag, a cell at 0 or 2 becomes 1, and a cell
             // already at 1 becomes 0.
             if (m_MyKey[index] != (int)PuzzleType.PuzzleTypePrincess)
             {
                 m_MyKey[index] = (int)PuzzleType.PuzzleTypePrincess;
             }
             else {
                 m_MyKey[index] = (int)PuzzleType.PuzzleTypeNomal;
             }
         }
         else if (window_bag.IsSelect("M1PrinceTags"))
         {
             if (m_MyKey[index] != (int)PuzzleType.PuzzleTypePrince)
             {
                 m_MyKey[index] = (int)PuzzleType.PuzzleTypePrince;
             }
             else
             {
                 m_MyKey[index] = (int)PuzzleType.PuzzleTypeNomal;
             }
         }
         else
         {
             m_MyKey[index] = (int)PuzzleType.PuzzleTypeNomal;
         
         }

        m_Triggers[index].sprite = m_Sprites[m_MyKey[index]];
        int[] princessKeys = getEqual3ForIndex(PuzzleType.PuzzleTypePrincess);
        int[] princeKeys = getEqual3ForIndex(PuzzleType.PuzzleTypePrince);
       
        // Any mismatch returns early; every cell must match m_Key, and untagged cells must be 0
        // where the key is 0.
        for (int i = 0; i < m_MyKey.Length; i++)
        {
            if (m_MyKey[i] != m_Key[i])
            {                    
                               
                return;
            }
        }
        LockOpen();
    }

    enum PuzzleType
    {
        PuzzleTypeNomal = 0,
        PuzzleTypePrincess,
        PuzzleTypePrince
    }
     /// <summary>
     /// Walks the cells in order, counting those equal to the type. At each row start, if the count
     /// is at least three, every value collected so far is added to the result and the count
     /// restarts. For example, three princess cells in row 0 put 1, 1, 1 into the result at i = 6.
     /// The result holds type values, not cell indices.
     /// </summary>
     int[] getEqual3ForIndex(PuzzleType type) {

         List<int> ret = new List<int>();
         List<int>matched = new List<int>();
         int lianxu = 0;
         for (int i = 0; i < m_MyKey.Length; i++)
         {
             //判断是第几行
             if (i % m_row == 0 && lianxu>=3)
             {
                 for (int j = 0; j < matched.ToArray().Length; j++)
                 {
                     ret.Add(matched.ToArray()[j]);
                 }
              
                 lianxu = 0;
             }
             if (m_MyKey[i] == (int)type)
             {
                 matched.Add(m_MyKey[i]);
                 lianxu++;
             }
    
         }
         return ret.ToArray();
     
     }

     /// <summary>
     /// Clears every cell to 0 and shows sprite 0, the untagged look.
     /// </summary>
     public override void LockReset()
     {
        
         for (int i = 0; i < m_MyKey.Length; i++)
         {
             m_MyKey[i] = 0;
             m_Triggers[i].sprite = m_Sprites[0];
         }
     }

     public override void LockOpen()
     {
         Window_Bag window_bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
         // The same 8-degree tilt as OpenInit, animated over 0.5 s.
         m_puzzleBgImage.transform.DORotate(new Vector3(0, 0, 8), 0.5f);
         for (int i = 0; i < m_RayCastFalseImages.Length; i++)
         {
             m_RayCastFalseImages[i].raycastTarget = false;
         }
         // Both tag items are removed from the bag before the base LockOpen runs.
         window_bag.DeleteItem("M1PrincessTags");
         window_bag.DeleteItem("M1PrinceTags");
         base.LockOpen();
     }
}
