using UnityEngine;

// Moves a position over a grid of rows and columns with the stick or the WASD/arrow keys: the
// first frame of a held input moves one step, then it repeats faster the longer it is held, like
// the menus' lists. Up is the previous row, right the next column.
[System.Serializable]
public class MatrixNavigation
{
    public struct MatrixPosition
    {
        public int row;
        public int column;
    }

    private MatrixPosition position;
    private float timeHolding;
    private float verticalAxis;
    private float horizontalAxis;
    private bool movingByKeyboard;

    public MatrixPosition GetPosition(float changeSlotAceleration, float minTimeHolding, int rows, int columns, bool loop)
    {
        // The navigation is shared by grids of different sizes, so the kept position is brought
        // into this one first.
        position.row = Mathf.Clamp(position.row, 0, rows - 1);
        position.column = Mathf.Clamp(position.column, 0, columns - 1);
        verticalAxis = 0;
        horizontalAxis = 0;
        if (InputController.HasJoystick())
        {
            verticalAxis = Input.GetAxis(InputController.GetInput(InputController.VERTICAL_AXIS));
            horizontalAxis = Input.GetAxis(InputController.GetInput(InputController.HORIZONTAL_AXIS));
        }

        int rowStep = 0;
        int columnStep = 0;
        movingByKeyboard = false;
        if (verticalAxis > 0.5f || verticalAxis < -0.5f)
        {
            rowStep = verticalAxis > 0 ? -1 : 1;
        }
        else if (horizontalAxis > 0.5f || horizontalAxis < -0.5f)
        {
            columnStep = horizontalAxis > 0 ? 1 : -1;
        }
        else
        {
            movingByKeyboard = true;
            if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
            {
                rowStep = -1;
            }
            else if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
            {
                rowStep = 1;
            }
            else if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
            {
                columnStep = 1;
            }
            else if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
            {
                columnStep = -1;
            }
            else
            {
                movingByKeyboard = false;
            }
        }

        if (rowStep == 0 && columnStep == 0)
        {
            timeHolding = 0;
            return position;
        }

        if (timeHolding == 0)
        {
            Move(rowStep, columnStep, rows, columns, loop);
        }

        timeHolding += Time.deltaTime * changeSlotAceleration;
        if (timeHolding > minTimeHolding)
        {
            timeHolding *= 0.75f;
            Move(rowStep, columnStep, rows, columns, loop);
        }

        return position;
    }

    private void Move(int rowStep, int columnStep, int rows, int columns, bool loop)
    {
        position.row = Step(position.row + rowStep, rows, loop);
        position.column = Step(position.column + columnStep, columns, loop);
    }

    private int Step(int value, int size, bool loop)
    {
        if (loop)
        {
            return (value + size) % size;
        }
        return Mathf.Clamp(value, 0, size - 1);
    }

    public void SetPosition(int row, int column)
    {
        position.row = row;
        position.column = column;
    }

    public float GetVerticalAxis()
    {
        return verticalAxis;
    }

    public float GetHorizontalAxis()
    {
        return horizontalAxis;
    }

    public bool MovingSlotsByKeyboard()
    {
        return movingByKeyboard;
    }
}
