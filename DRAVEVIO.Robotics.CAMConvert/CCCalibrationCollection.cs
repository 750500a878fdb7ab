/*
 * Keeps the list of calibrations and decides whether a name may be used for a calibration or
 * point. A name passes only if it is non-empty, is a valid RAPID name, matches no calibration or
 * point name already in the collection, and is free in the active task's scope; GetValidRapidName
 * builds numbered names on this check.
 */
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.CAMConvert
{
    [Serializable]
    public class CCCalibrationCollection
    {
        private List<CCCalibration> _calibrations = null;
        public List<CCCalibration> Calibrations
        {
            get
            {
                // Created on first access, so callers get an empty list rather than null even
                // after the field was set to null.
                if (_calibrations == null)
                {
                    _calibrations = new List<CCCalibration>();
                }
                return _calibrations;
            }
            set { _calibrations = value; }
        }

        public CCCalibrationCollection()
        {
            
        }

        public void Add(CCCalibration calibration)
        {
            Calibrations.Add(calibration);
        }

        public void Remove(CCCalibration calibration)
        {
            Calibrations.Remove(calibration);
        }

        public bool IsValidRapidName(String name)
        {
            if (String.IsNullOrEmpty(name))
            {
                return false;
            }

            if (!RsTask.IsValidRapidName(name))
            {
                return false;
            }

            foreach (var item in Calibrations)
            {
                if (name == item.Name)
                {
                    return false;
                }

                // Point slots start as null in CCCalibration, so empty slots are skipped.
                foreach (var calibPoint in item.CalibPoints)
                {
                    if (calibPoint==null)
                    {
                        continue;
                    }

                    if (name == calibPoint.Name)
                    {
                        return false;
                    }
                }
            }

            if (!Station.ActiveStation.ActiveTask.IsValidRapidNameInTaskScope(name))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Tries baseName + separator + i for i = 1, 1 + step, 1 + 2·step and so on until a name
        /// passes; with Calib, _ and step 1 it returns Calib_1, or Calib_2 if Calib_1 is taken.
        /// </summary>
        public String GetValidRapidName(String baseName, String separator, int step)
        {
            String validName = null;
            int i = 1;
            while (true)
            {
                validName = baseName + separator + i;
                if (IsValidRapidName(validName))
                {
                    break;
                }
                i += step;

            }

            return validName;
        }
    }
}
