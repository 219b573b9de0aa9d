/*
 * Names a stretch of one chain between an enter node and an exit node, and checks that both nodes
 * belong to that chain.
 */
namespace MarinePlotter
{
   public class ClassMcgChainReference : ClassMcgLineItem
   {
      public ClassMcgChain chain;

      public ClassMcgNode enter;
      public ClassMcgNode exit;

      public ClassMcgChainReference(ClassMcgChain chain, ClassMcgNode enter, ClassMcgNode exit)
      {
         this.chain = chain;
         this.enter = enter;
         this.exit = exit;
      }

      /// <summary>
      /// Scans the chain once, taking the first match for enter and a later match for exit. Because
      /// exit is tested only when the node is not being taken as enter, an enter that equals exit
      /// passes only when that node appears twice, as in a closed chain. With report set, the
      /// failure and each missing node are logged.
      /// </summary>
      public static bool Valid(ClassMcgChain chain, ClassMcgNode enter, ClassMcgNode exit, bool report = false)
      {
         ClassMcgNode enr = null, exr = null;

         foreach(var td in chain.Nodes)
         {
            if (td == enter && enr == null) enr = td;                                 // avoids double valid enter nodes of same vid
            else if (td == exit && exr == null) exr = td;
            else if (enr != null && exr != null) break;
         }

         if (enr != null && exr != null) return true;

         if (report)
         {
            ClassErrors.Write("Error1512", "ClassMcgChainReference", $".Valid check failed for chain reference {chain.cid}");

            if (enr != null && exr != null && enr == exr)      
               ClassErrors.Write("Error1513", "", $".Valid: Enter node {enter.nid} is the same as the exit node.");

            if (enr == null)
               ClassErrors.Write("Error1514", "", $".Valid: Enter node {enter.nid} not in chain.");
            if (exr == null)
               ClassErrors.Write("Error1515", "", $".Valid: Exit node {exit.nid} not in chain.");
         }

         return false;
      }
   }
}
