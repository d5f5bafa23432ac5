using UnityEngine;

/// <summary>
/// Binary tree with decisions on inner nodes and actions on leaves; true goes left, false goes
/// right.
/// </summary>
public class DecisionTree
{
    //decision delegate to be used with d_???? functions
    public delegate bool Decision();

    public Decision decision;

    //action delegate to be used with a_???? functions (functions for NPC behavior)
    public delegate void Action();

    public Action action;

    DecisionTree right;
    DecisionTree left;

    //constructor.
    public DecisionTree()
    {
        right = null;
        left = null;
        decision = null;
        action = null;
    }
    //check leaves for actions
    public bool isLeaf()
    {
        if (right == null && left == null)
            return true;
        else
            return false;
    }

    public void setDecision(Decision d)
    {
        decision = d;
    }

    //adding action to kids
    public void setAction(Action a)
    {
        // Uses += so repeated calls chain actions, which then run in the order added.
        action += a;
    }

    public void setLeft(DecisionTree node)
    {
        left = node;
    }

    public void setRight(DecisionTree node)
    {
        right = node;
    }

    //searching through
    public void search()
    {
        // Leaves need an action and inner nodes need a decision and both children. A false result
        // calls decision twice, so its side effects repeat.
        if (isLeaf())
            action();
        else if (decision())
            left.search();
        else if (!decision())
            right.search();
    }
}
