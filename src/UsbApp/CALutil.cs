/*
 * Builds a 501-point calibration curve for a frequency sweep by linearly interpolating one row of
 * a calibration table at each sweep frequency. Below 100 MHz, the row's first seven columns act as
 * fixed breakpoints. From 100 MHz up, column 6 onward are treated as points spaced by cal_step
 * from cal_start, and the section is walked forward as the sweep rises.
 */
namespace UsbApp
{
    public class CALUtil
    {
        private CALUtil() { }

        /* interpolate calibrated points linearly onto the sweep points */
        public static void Cal_point2line(int ref_indx, float[,] cal_table, float cal_step, float cal_start, float step, float start, float[] cal_rslt)
        {
            // Counts section advances over the whole sweep, not per point. After 60 advances in
            // total, the section stops moving for all remaining points.
            int overflow = 0;
            int j = 0;
            // The current section and its index j carry over from point to point, so the walk only
            // moves forward and relies on frequencies that rise with step.
            float x0 = cal_start, x1 = cal_start + cal_step;
            float x = start;

            // cal_rslt must hold at least 501 entries.
            for (int k = 0; k < 501; k++)
            {
                if (x >= 100000000)    /* x>=100M */
                {
                    /* fit freq x to the begin x0 and end x1 of its cal_step section*/
                    do
                    {
                        // Example: with cal_start 100M, cal_step 100M and x 250M, j becomes 1 and
                        // the section is 200M–300M, so the result lies halfway between columns 7
                        // and 8. A non-positive x1 stops the walk.
                        if ((x > x1) && (x1 > 0))
                        {
                            j = j + 1;
                            x0 = cal_start + cal_step * j;
                            x1 = cal_start + cal_step * (j + 1);
                        }
                        else break;
                        ++overflow;
                    } while (overflow < 60);

                    /* cal_rslt[k]=y0+(y1-y0)(x-x0)/(x1-x0) cal_step=x1-x0*/
                    if ((x1 >= x) && (x >= x0)) cal_rslt[k] = cal_table[ref_indx, 6 + j] + (cal_table[ref_indx, 6 + j + 1] - cal_table[ref_indx, 6 + j]) * (x - x0) / cal_step;
                    else cal_rslt[k] = 0.0f;

                    // The 1.6–1.7 GHz section is split at 1.649 and 1.651 GHz, taking those values
                    // from columns 66 and 67, which gives three shorter line pieces instead of
                    // one.
                    if ((x0 == 1600000000) && (x1 == 1700000000))
                    {
                        if (x < 1649000000) cal_rslt[k] = cal_table[ref_indx, 6 + j] + (cal_table[ref_indx, 66] - cal_table[ref_indx, 6 + j]) * (x - x0) / 49000000;
                        if (x >= 1651000000) cal_rslt[k] = cal_table[ref_indx, 67] + (cal_table[ref_indx, 6 + j + 1] - cal_table[ref_indx, 67]) * (x - 1651000000) / 49000000;
                        if ((x >= 1649000000) && (x < 1651000000)) cal_rslt[k] = cal_table[ref_indx, 66] + (cal_table[ref_indx, 67] - cal_table[ref_indx, 66]) * (x - 1649000000) / (2000000.0f);
                    }
                }/* x<100M */
                else
                {
                    cal_rslt[k] = 0.0f;
                    // Negative frequencies match no piece and stay 0. Example: x 3M falls in the
                    // 2M–5M piece and gives column 1 plus one third of the gap to column 2.
                    if ((x >= 0) && (x < 2000000)) cal_rslt[k] = cal_table[ref_indx, 0] + (cal_table[ref_indx, 1] - cal_table[ref_indx, 0]) * (x - 0) / 2000000.0f;
                    if ((x >= 2000000) && (x < 5000000)) cal_rslt[k] = cal_table[ref_indx, 1] + (cal_table[ref_indx, 2] - cal_table[ref_indx, 1]) * (x - 2000000) / 3000000.0f;
                    if ((x >= 5000000) && (x < 10000000)) cal_rslt[k] = cal_table[ref_indx, 2] + (cal_table[ref_indx, 3] - cal_table[ref_indx, 2]) * (x - 5000000) / 5000000.0f;
                    if ((x >= 10000000) && (x < 20000000)) cal_rslt[k] = cal_table[ref_indx, 3] + (cal_table[ref_indx, 4] - cal_table[ref_indx, 3]) * (x - 10000000) / 10000000.0f;
                    if ((x >= 20000000) && (x < 50000000)) cal_rslt[k] = cal_table[ref_indx, 4] + (cal_table[ref_indx, 5] - cal_table[ref_indx, 4]) * (x - 20000000) / 30000000.0f;
                    if ((x >= 50000000) && (x < 100000000)) cal_rslt[k] = cal_table[ref_indx, 5] + (cal_table[ref_indx, 6] - cal_table[ref_indx, 5]) * (x - 50000000) / 50000000.0f;
                }

                // x grows by repeated float addition, so later points carry accumulated rounding.
                x = x + step;
            }
        }
    }
}
