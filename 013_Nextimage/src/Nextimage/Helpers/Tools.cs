/*
 * Keeps nested tool activations on a stack whose top is the active tool, with Tool.None reported
 * when the stack is empty. ToolBegin pushes a new tool, or lifts one already on the stack to the
 * top through the ActiveTool setter. ToolEnd pops only when the given tool is on top, so tools end
 * in reverse order of activation. ToolDefined and ToArray read the stack without changing it.
 */
using System.Collections.Generic;

namespace Nextimage.Helpers
{
    public class Tools
    {
        private Stack<Tool> toolStack = new Stack<Tool>();

        public void ToolBegin(Tool tool)
        {
            if (this.toolStack.Contains(tool))
            {                
                this.ActiveTool = tool;
            }
            else
            {                
                this.toolStack.Push(tool);
            }
        }

        public bool ToolEnd()
        {
            return this.ToolEnd(ActiveTool);
        }

        public bool ToolDefined(Tool tool)
        {
            Tool[] toolArray = this.toolStack.ToArray();
            for (int i = 0; i < toolArray.Length; i++)
            {
                if (toolArray[i] == tool)
                    return true;
            }
            return false;
        }

        public Tool ActiveTool
        {
            get
            {
                if (this.toolStack.Count == 0)
                {
                    return Tool.None;
                }
                return this.toolStack.Peek();
            }
            set
            {
                if (this.toolStack.Contains(value))
                {                    
                    Tool[] toolArray = this.toolStack.ToArray();
                    this.toolStack.Clear();
                    // Stack.ToArray lists the top first, so walking it backwards re-pushes from
                    // the bottom up and keeps the other tools in their old order; a value not on
                    // the stack leaves it unchanged.
                    for (int i = toolArray.Length - 1; i >= 0; i--)
                    {                         
                        if (toolArray[i] != value)
                            this.toolStack.Push(toolArray[i]);
                    }
                    // put value on top
                    this.toolStack.Push(value);
                }
            }
        }

        public bool ToolEnd(Tool mode)
        {                      
            if (mode == Tool.None)
            {
                return false;
            }

            if (this.toolStack.Count == 0)
            {
                return false;
            }

            // A tool that is not on top is left in place: with A pushed and then B, ToolEnd(A)
            // returns false and the stack keeps both.
            if (this.toolStack.Peek() == mode)
            {
                this.toolStack.Pop();
            }
            else
            {
                return false;
            }

            return true;
        }

        public Tool[] ToArray()
        {
            return this.toolStack.ToArray();
        }

    }
}
