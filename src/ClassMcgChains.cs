/*
 * Keeps all chains of one data set in a list and hands out their identifiers from a running
 * counter. Create adds a new chain only when its id is not already taken, and lookups by id or by
 * a lat/lon box return the first matching chain.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
   public class ClassMcgChains
   {
      private readonly ClassMcgData mcg;

      public List<ClassMcgChain> list = new List<ClassMcgChain>();
      /// <summary>
      /// Highest identifier issued or registered so far; GetIdentifier returns one more than this
      /// value.
      /// </summary>
      private uint chainCount;

      public ClassMcgChains(ClassMcgData mcg)
      {
         this.mcg = mcg;
      }

      /// <summary>
      /// When the new chain's id is already used, a message is logged, the existing chain is
      /// returned, and the new object is dropped.
      /// </summary>
      public ClassMcgChain Create()
      {
         ClassMcgChain item = new ClassMcgChain(mcg);

         if (GetChain(item.cid) != null)
         {
            ClassErrors.Write("Error1516", "ClassMcgChains", $".Create ... chain {item.cid} already exists.");
            return GetChain(item.cid);
         }

         list.Add(item);

         return item;
      }

      public ClassMcgChain GetChain(uint cid)
      {
         foreach (var item in list)
         {
            if (item.cid == cid)
               return item;
         }
         return null;
      }

      /// <summary>
      /// Refuses to remove a chain that mcg.InUse reports as referenced, and shows a message box
      /// instead.
      /// </summary>
      public void DeleteSelectedChain(ClassMcgChain chain)
      {
         if (chain == null)
         {
            return;
         }

         if (mcg.InUse(chain))
         {
            MessageBox.Show(ClassForms.formMarinePlotter, "Other objects are referencing chain " + chain.cid, "Could not delete the selected chain");
            return;
         }

         list.Remove(chain);
      }

      public ClassMcgChain GetChain(double north, double west, double south, double east)
      {
         foreach (var chain in list)
         {
            if (chain.GetNode(north, west, south, east) != null)
            {
               return chain;
            }
         }

         return null;
      }

      public void Clear()
      {
         list.Clear();
         // Resetting the counter makes new chains start again at id 1.
         chainCount = 0;
      }

      public bool Contains(ClassMcgNode node)
      {
         foreach (var chain in list)
         {
            foreach (var nd in chain.Nodes)
            {
               if (nd == node)
                  return true;
            }
         }

         return false;
      }

      public void Draw(Graphics g)
      {
         foreach (var chain in list)
         {
            chain.Draw(g);
         }
      }

      public uint GetIdentifier()
      {
         return ++chainCount;
      }

      /// <summary>
      /// Keeps cid as given and only raises the counter; e.g. with the counter at 3, cid 10 makes
      /// the next automatic id 11, while cid 2 leaves the counter at 3.
      /// </summary>
      public uint GetIdentifier(uint cid)
      {
         if (chainCount < cid)
         {
            chainCount = cid;
         }

         return cid;
      }
   }
}
