/*
 * Converts parameters between an IParams object and a byte block of Params.Size, driven by the
 * ParamInfo table. Unbuild reads each listed property by name and writes it at its offset: bytes
 * as they are, 16-bit values low byte first, four-character strings, and flags as masked bits ORed
 * into shared bytes. Build walks the same table in reverse, filling a reset ParamsDM and returning
 * its model. A whole field of any type other than byte, ushort or string throws
 * NotImplementedException in either direction.
 */
using Sharp.Domain.Models;
using Sharp.Domain.Models.V0_0_0;
using System;
using System.Collections;
using System.Security.Cryptography;
using Sharp.Domain.DomainModels.V0_0_0.Inner;
using Sharp.Domain.Common;
using Sharp.Infra.Common;

namespace Sharp.Domain.DomainModels.V0_0_0
{
    public class ParamsUtils
    {
        public static byte[] Unbuild(IParams parameters)
        {
            // Starts all zero, so bytes not listed in ParamInfo stay 0 and flag bits can be ORed
            // in.
            byte[] arr = new byte[Common.Constants.Sharp.Params.Size];
            // structure creation
            ParamInfo pInfo = new ParamInfo();

            #region Serialization

            foreach (var item in pInfo.Items)
            {
                var value = Infra.Common.ObjectPropertyPath.GetValue(parameters, item.Property);

                if (item.GetType() == typeof(ParamInfoItem))
                {
                    var paramInfoItem = item as ParamInfoItem;
                    for (int i = 0; i < paramInfoItem.Count; ++i)
                    {
                        var index = paramInfoItem.Index + i * paramInfoItem.Size;
                        var objVal = value;

                        // An array property is fetched element by element using index i; a scalar
                        // uses value itself.
                        if (paramInfoItem.Count > 1 && value is IEnumerable )
                        {
                            objVal = Infra.Common.ObjectPropertyPath.GetValue(parameters, paramInfoItem.Property, i);
                        }

                        switch (System.Type.GetTypeCode(objVal.GetType()))
                        {
                            case TypeCode.Byte:
                                arr[index] = (byte)objVal;
                                break;
                            case TypeCode.UInt16:
                                // Little-endian: 600 is written as 0x58 and then 0x02.
                                arr[index] = (byte)((ushort)objVal & 0xFF);
                                arr[index + 1] = (byte)((ushort)objVal / 256);
                                break;
                            case TypeCode.String:
                                var str = (string)objVal;
                                // Exactly four characters are written, each narrowed to one byte.
                                arr[index] = (byte)str[0];
                                arr[index + 1] = (byte)str[1];
                                arr[index + 2] = (byte)str[2];
                                arr[index + 3] = (byte)str[3];
                                break;
                            default:
                                throw new NotImplementedException("Size ainda não implementado");
                        }
                    }
                }
                else
                {
                    var pInfoBit = item as ParamInfoItemBit;
                    var mask = pInfoBit.Mask;
                    // The flag becomes 1 or 0 and is shifted left once per trailing zero bit of
                    // the mask; mask 0x04 gives two shifts, so true becomes 0x04. The mask must
                    // have at least one set bit for this loop to end.
                    byte val = (byte)(((bool)value) ? 0x01 : 0x00);

                    while ((mask & 0x01) == 0)
                    {
                        mask >>= 1;
                        val <<= 1;
                    }

                    val &= (byte)pInfoBit.Mask;
                    // ORed in so that flags already written to the same byte are kept.
                    arr[pInfoBit.Index] |= val;
                }
            }
            #endregion

            return arr;
        }

        public static IParams Build(byte[] arr)
        {
            // structure creation
            var model = new ParamsDM();
            // Reset gives every property a value, including the Vazao array, before fields are set
            // by index and before their types are read from the current values.
            model.Reset();
            ParamInfo pInfo = new ParamInfo();

            #region Deserialization

            foreach (var item in pInfo.Items)
            {

                if (item.GetType() == typeof(ParamInfoItem))
                {
                    var paramInfoItem = item as ParamInfoItem;
                    for (int i = 0; i < item.Count; ++i)
                    {

                        var index = paramInfoItem.Index + i * paramInfoItem.Size;
                        // The field's type is taken from the value already on the reset model, not
                        // from the table.
                        switch (System.Type.GetTypeCode(Infra.Common.ObjectPropertyPath.GetValue(model, item.Property, 0).GetType()))
                        {
                            case TypeCode.Byte:
                                Infra.Common.ObjectPropertyPath.SetValue(model, paramInfoItem.Property, arr[index], i);
                                break;
                            case TypeCode.UInt16:
                                // Low byte first: 0x58 and 0x02 give 88 + 2*256 = 600.
                                ushort val = (ushort)(arr[index] + arr[index+1] * 256);
                                Infra.Common.ObjectPropertyPath.SetValue(model, paramInfoItem.Property, val, i);
                                break;
                            case TypeCode.String:
                                string str = $"{(char)arr[index]}{(char)arr[index + 1]}{(char)arr[index + 2]}{(char)arr[index + 3]}";
                                Infra.Common.ObjectPropertyPath.SetValue(model, paramInfoItem.Property, str, i);
                                break;
                            default:
                                throw new NotImplementedException("Size ainda não implementado");
                        }
                    }
                }
                else
                {
                    var pInfoBit = item as ParamInfoItemBit;
                    var mask = pInfoBit.Mask;
                    // The byte is masked and then shifted right to the mask's lowest bit; any
                    // nonzero result sets the flag to true.
                    var val = arr[pInfoBit.Index] & mask;

                    while ((mask & 0x01) == 0)
                    {
                        mask >>= 1;
                        val >>= 1;
                    }

                    // Set by reflection on ParamsDM, so the named property must be a public
                    // property of that class.
                    typeof(ParamsDM).GetProperty(pInfoBit.Property).SetValue(model, val != 0);
                }
            }
            #endregion

            // Returns the wrapped IParams, not the ParamsDM that was filled in.
            return model.Model;
        }
    }
}
