using System.Collections.Generic;
using System.IO;
using Xunit;

namespace UsbApp.Tests
{
    public class CALUtilTests
    {
        // Column n holds 10 * n; the 1.649 GHz and 1.651 GHz points (columns 66, 67) hold 500 and 700.
        private static float At(float freq)
        {
            float[,] table = new float[7, 68];
            for (int n = 0; n < 68; n++)
            {
                table[2, n] = 10 * n;
            }
            table[2, 66] = 500;
            table[2, 67] = 700;
            float[] result = new float[501];
            CALUtil.Cal_point2line(2, table, 1.0e8f, 1.0e8f, 0, freq, result);
            return result[0];
        }

        [Fact]
        public void Below_100_MHz_the_fixed_points_are_interpolated()
        {
            // 15 is midway between columns 1 and 2 (10 and 20), and 55 midway between columns 5
            // and 6. A negative frequency reads exactly 0.
            Assert.Equal(15f, At(3.5e6f), 3);
            Assert.Equal(55f, At(75e6f), 3);
            Assert.Equal(0f, At(-1e6f));
        }

        [Fact]
        public void Above_100_MHz_the_walk_finds_the_section()
        {
            float[,] table = new float[7, 68];
            for (int n = 0; n < 68; n++)
            {
                table[0, n] = n;
            }
            float[] result = new float[501];
            CALUtil.Cal_point2line(0, table, 1.0e8f, 1.0e8f, 1.0e7f, 1.0e8f, result);
            // Row 0 holds n in column n, so these read column positions: 6 first, result[15]
            // midway between 7 and 8, and result[100] at 16.
            Assert.Equal(6f, result[0], 3);
            Assert.Equal(7.5f, result[15], 3);
            Assert.Equal(16f, result[100], 2);
        }

        [Fact]
        public void The_1_6_to_1_7_GHz_section_is_split_at_columns_66_and_67()
        {
            // Each value is a midpoint: 355 between 210 at 1.6 GHz and 500 at 1.649 GHz, 600
            // between 500 and 700, and 460 between 700 at 1.651 GHz and 220 at 1.7 GHz.
            Assert.Equal(355f, At(1.6245e9f), 1);
            Assert.Equal(600f, At(1.65e9f), 1);
            Assert.Equal(460f, At(1.6755e9f), 1);
        }
    }

    public class CSVUtilTests
    {
        [Fact]
        public void Rows_read_back_field_for_field_and_append_adds_rows()
        {
            string file = Path.GetTempFileName();
            CSVUtil.WriteCSV(file, new List<string[]> { new[] { "a", "1.5" }, new[] { "-2" } });
            // Passing true appends; the call without it replaces the file, so only one row remains
            // after the last write.
            CSVUtil.WriteCSV(file, true, new List<string[]> { new[] { "x", "y", "z" } });
            List<string[]> rows = CSVUtil.ReadCSV(file);
            Assert.Equal(new[] { new[] { "a", "1.5" }, new[] { "-2" }, new[] { "x", "y", "z" } }, rows);
            CSVUtil.WriteCSV(file, new List<string[]> { new[] { "b" } });
            Assert.Single(CSVUtil.ReadCSV(file));
        }

        [Fact]
        public void Empty_lines_are_dropped()
        {
            string file = Path.GetTempFileName();
            // Blank lines and the trailing newline yield no row.
            File.WriteAllText(file, "a,b\n\n\nc\n");
            Assert.Equal(new[] { new[] { "a", "b" }, new[] { "c" } }, CSVUtil.ReadCSV(file));
        }
    }
}
