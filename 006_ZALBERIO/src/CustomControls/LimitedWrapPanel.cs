/*
 * Lays out children left to right in rows. A new row starts when the current row already holds
 * MaxItemsPerRow children or when the next child would overflow the width. Measure and arrange
 * apply the same wrapping rule to DesiredSize, so the rows placed in arrange match the height
 * computed in measure when both passes see the same width.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Layout;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection.Emit;

namespace ZALBERIO.CustomControls
{
    public class LimitedWrapPanel : Panel
    {
        public static readonly StyledProperty<int> MaxItemsPerRowProperty =
      AvaloniaProperty.Register<LimitedWrapPanel, int>(
          name: nameof(MaxItemsPerRow),
          defaultValue: 3);

        public int MaxItemsPerRow
        {
            get => GetValue(MaxItemsPerRowProperty);
            set => SetValue(MaxItemsPerRowProperty, value);
        }

        /// <summary>
        /// Each row is as tall as its tallest child. For example, five 50x20 children with a limit
        /// of 3 in 400 pixels form rows of 3 and 2, giving a total height of 40.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            var totalHeight = 0.0;
            var currentLineMaxHeight = 0.0;
            var currentLineWidth = 0.0;
            var maxLineWidth = 0.0;
            var itemCount = 0;
            foreach (var child in Children)
            {
                child.Measure(availableSize);

                var childSize = child.DesiredSize;
                // With MaxItemsPerRow at zero or below this test is always true, so every child
                // gets its own row. A too-wide first child also closes an empty row, which adds
                // zero height.
                if (itemCount >= MaxItemsPerRow || currentLineWidth + childSize.Width > availableSize.Width)
                {
                    totalHeight += currentLineMaxHeight;
                    currentLineWidth = 0;
                    currentLineMaxHeight = 0;
                    itemCount = 0;
                }

                currentLineWidth += childSize.Width;
                maxLineWidth = Math.Max(maxLineWidth, currentLineWidth);
                currentLineMaxHeight = Math.Max(currentLineMaxHeight, childSize.Height);
                itemCount++;
            }

            totalHeight += currentLineMaxHeight;

            // With unbounded width the widest row is reported (150 in the example above);
            // otherwise the panel claims all the available width.
            return new Size(double.IsInfinity(availableSize.Width) ? maxLineWidth : availableSize.Width, totalHeight);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            var currentHeight = 0.0;
            var currentLineMaxHeight = 0.0;
            var currentLineWidth = 0.0;
            var itemCount = 0;
            foreach (var child in Children)
            {
                var childSize = child.DesiredSize;
                if (itemCount >= MaxItemsPerRow || currentLineWidth + childSize.Width > finalSize.Width)
                {
                    currentHeight += currentLineMaxHeight;
                    currentLineWidth = 0;
                    currentLineMaxHeight = 0;
                    itemCount = 0;
                }

                // Children keep their desired size and are top-aligned within their row; they are
                // neither stretched nor centered.
                child.Arrange(new Rect(new Point(currentLineWidth, currentHeight), childSize));
                currentLineWidth += childSize.Width;
                currentLineMaxHeight = Math.Max(currentLineMaxHeight, childSize.Height);
                itemCount++;
            }

            return finalSize;
        }
    }
}
