/*
 * Lays out prefab instances in a grid inside a parent RectTransform. Each cell gets anchors
 * spanning one equal fraction of the parent, filling row by row, and the instances are kept in an
 * array indexed by column, then row. An optional cap stops creation early and leaves the remaining
 * slots null.
 */
using Braravex.Extensions;
using UnityEngine;

public class UIGrid
{
    public enum FillDirection
    {
        RIGHT_DOWN,
        RIGHT_UP
    }

    private GameObject[,] objects;

    private readonly RectTransform parentContainer;

    public UIGrid(int horizontalCellCount, int verticalCellCount, RectTransform parentContainer, GameObject prefab, FillDirection fillDirection, int totalAmount = -1)
    {
        this.parentContainer = parentContainer;

        objects = new GameObject[horizontalCellCount, verticalCellCount];

        float cellWidth = 1f / horizontalCellCount;
        float cellHeight = 1f / verticalCellCount;
        float halfCellWidth = cellWidth / 2;
        float halfCellHeight = cellHeight / 2;
        int amountCreated = 0;

        for (int y = 0; y < verticalCellCount; y++)
        {
            for (int x = 0; x < horizontalCellCount; x++)
            {
                // A negative totalAmount means no cap. The break leaves only the inner loop, but
                // each later row breaks at once, so cells past the cap stay null.
                if (totalAmount > -1 && amountCreated >= totalAmount)
                    break;
                
                var instance = Object.Instantiate(prefab);
                instance.transform.SetParent(parentContainer);

                Vector2 center = Vector2.zero;
                switch (fillDirection)
                {
                    case FillDirection.RIGHT_UP:
                        center = new Vector2(halfCellWidth + (x * cellWidth), halfCellHeight + (y * cellHeight));
                        break;
                    case FillDirection.RIGHT_DOWN:
                        // Row 0 goes at the top here: with 2 rows of height 0.5, y 0 gets center
                        // 0.25 + 1 * 0.5 = 0.75, while RIGHT_UP puts it at 0.25.
                        center = new Vector2(halfCellWidth + (x * cellWidth), halfCellHeight + ((verticalCellCount - y - 1) * cellHeight));
                        break;
                    default:
                        center = new Vector2(halfCellWidth + (x * cellWidth), halfCellHeight + (y * cellHeight));
                        break;
                }

                Vector2 cellMin = new Vector2(center.x - halfCellWidth, center.y - halfCellHeight);
                Vector2 cellMax = new Vector2(center.x + halfCellWidth, center.y + halfCellHeight);

                RectTransform cell = instance.GetComponent<RectTransform>();
                cell.anchorMin = cellMin;
                cell.anchorMax = cellMax;
                cell.StretchToAnchoredPosition();
                // SetParent keeps world scale by default, which can alter local scale, so scale is
                // reset to one.
                cell.localScale = Vector3.one;
                objects[x, y] = instance;
                amountCreated++;
            }
        }
    }

    public GameObject Get(int x, int y)
    {
        return objects[x, y];
    }

    public GameObject[,] GetAll()
    {
        return objects;
    }
}
