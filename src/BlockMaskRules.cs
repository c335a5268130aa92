/*
 * Keeps a list of block rules, each pairing an output with a 27-entry mask. Adding a rule also
 * stores copies rotated by one, two and three quarter turns, so the list covers all four
 * orientations of the mask. The constructor records a wildcard value next to the empty list.
 */
using System;
using System.Collections.Generic;

public class BlockMaskRules<O, M>
{
    private List<BlockRule<O, M>> rules;

    private M wildCard;

    public BlockMaskRules(M _wildcard)
    {
        this.rules = new List<BlockRule<O, M>>();
        this.wildCard = _wildcard;
    }

    public void AddRule(BlockRule<O, M> blockRule)
    {
        // Contains compares with BlockRule's default equality, so a rule already present under
        // that comparison is neither added nor rotated again.
        if (!this.rules.Contains(blockRule))
        {
            this.rules.Add(blockRule);
            this.AddMaskRotations(blockRule);
        }
    }

    private void AddMaskRotations(BlockRule<O, M> _blockRule)
    {
        // The mask is read as three layers of nine (0-8, 9-17, 18-26), each a 3x3 grid stored row
        // by row. It needs at least 27 entries or this indexing throws, and entries past 26 are
        // not carried into the rotations.
        M[] oldMask = _blockRule.Mask;

        List<M> mask = new List<M>();
        mask.Add(oldMask[0]);
        mask.Add(oldMask[1]);
        mask.Add(oldMask[2]);
        mask.Add(oldMask[3]);
        mask.Add(oldMask[4]);
        mask.Add(oldMask[5]);
        mask.Add(oldMask[6]);
        mask.Add(oldMask[7]);
        mask.Add(oldMask[8]);
        mask.Add(oldMask[9]);
        mask.Add(oldMask[10]);
        mask.Add(oldMask[11]);
        mask.Add(oldMask[12]);
        mask.Add(oldMask[13]);
        mask.Add(oldMask[14]);
        mask.Add(oldMask[15]);
        mask.Add(oldMask[16]);
        mask.Add(oldMask[17]);
        mask.Add(oldMask[18]);
        mask.Add(oldMask[19]);
        mask.Add(oldMask[20]);
        mask.Add(oldMask[21]);
        mask.Add(oldMask[22]);
        mask.Add(oldMask[23]);
        mask.Add(oldMask[24]);
        mask.Add(oldMask[25]);
        mask.Add(oldMask[26]);

        // Each pass turns the previous result, giving 90, 180 and 270 degrees. In every layer new
        // cell (row, col) takes old cell (2-col, row): new 0 takes old 6, new 2 takes old 0, and
        // the centres 4, 13 and 22 stay put.
        for (int i = 0; i < 3; i++)
        {
            List<M> newMask = new List<M>();
            newMask.Add(mask[6]);
            newMask.Add(mask[3]);
            newMask.Add(mask[0]);
            newMask.Add(mask[7]);
            newMask.Add(mask[4]);
            newMask.Add(mask[1]);
            newMask.Add(mask[8]);
            newMask.Add(mask[5]);
            newMask.Add(mask[2]);

            newMask.Add(mask[15]);
            newMask.Add(mask[12]);
            newMask.Add(mask[9]);
            newMask.Add(mask[16]);
            newMask.Add(mask[13]);
            newMask.Add(mask[10]);
            newMask.Add(mask[17]);
            newMask.Add(mask[14]);
            newMask.Add(mask[11]);

            newMask.Add(mask[24]);
            newMask.Add(mask[21]);
            newMask.Add(mask[18]);
            newMask.Add(mask[25]);
            newMask.Add(mask[22]);
            newMask.Add(mask[19]);
            newMask.Add(mask[26]);
            newMask.Add(mask[23]);
            newMask.Add(mask[20]);

			mask = newMask;
            var blockTmp = new BlockRule<O,M>();
			blockTmp.Output = _blockRule.Output;
			blockTmp.Mask = mask.ToArray();
			
            // A rotation equal to a stored rule, as from a mask that looks the same after a
            // quarter turn, is skipped.
            if (!this.rules.Contains(blockTmp))
            {
                this.rules.Add(blockTmp);
            }
        }
    }
}
