/*
 * Converts a colour index into a System.Drawing colour, and turns native drawing records reached
 * through raw pointers into Eyeshot lines, points, circles, arcs, blocks and a viewport layout.
 * The entity builders read doubles straight from the record at fixed byte offsets starting at 136,
 * so they rely on the native layout matching those offsets exactly. The OpenDwg helpers each read
 * the value at offset 4 of the OpenDwg record and pass it, with some of their own arguments, to a
 * three-letter routine whose short result they return. GetOrCreateViewportLayout caches its layout
 * in a slot inside the handle record, so only its first call builds it.
 */
#pragma warning disable 626, 169
using System.Drawing;
using System.Windows.Forms;

using SysWin = System.Windows.Forms;
using med = devDept.Eyeshot.Entities;
using geo = devDept.Geometry;
using SysDrawing = System.Drawing;
using Impl = SymerixOpenDWG.OpenDwgEyeshotImpl;
using ViewportLayout = devDept.Eyeshot.ViewportLayout;
using entBlock = devDept.Eyeshot.Block;
using eTextStyle = devDept.Eyeshot.TextStyleDictionary;

internal partial class Module1
{
    /// <summary>
    /// Maps an index from 1 to 255 to a fixed RGB colour by table lookup. Any other value,
    /// including 0 and negatives, matches no case and returns Color.Empty, so callers can test
    /// IsEmpty to spot an unmapped index. Every mapped colour is fully opaque, because the
    /// three-argument FromArgb sets alpha to 255.
    /// </summary>
    internal static unsafe Color ColorFromAciIndex(int colorValue)
    {
        // Starting from Color.Empty lets the switch do without a default branch.
        Color result = Color.Empty;
        switch (colorValue)
        {
            // Indices 1 to 6 give pure colours at full intensity: red, yellow, green, cyan, blue
            // and magenta.
            case 1:
                result = Color.FromArgb(255, 0, 0);
                break;
            case 2:
                result = Color.FromArgb(255, 255, 0);
                break;
            case 3:
                result = Color.FromArgb(0, 255, 0);
                break;
            case 4:
                result = Color.FromArgb(0, 255, 255);
                break;
            case 5:
                result = Color.FromArgb(0, 0, 255);
                break;
            case 6:
                result = Color.FromArgb(255, 0, 255);
                break;
            // Index 7 gives black, the same value as index 255.
            case 7:
                result = Color.FromArgb(0, 0, 0);
                break;
            // Indices 8 and 9 are fixed greys, with 65 and 128 in each channel.
            case 8:
                result = Color.FromArgb(65, 65, 65);
                break;
            case 9:
                result = Color.FromArgb(128, 128, 128);
                break;
            // From 10 to 249 the table runs in groups of ten that share a hue. Even indices hold
            // the hue at channel peaks of 255, 189, 129, 104 and 79. Each odd index that follows
            // is a paler tint at the same peak. For example, 57 is in the yellow group that starts
            // at 50; it is odd and sits at the fourth brightness step, which gives (104, 104, 69).
            // Index 10 returns the same red as index 1.
            case 10:
                result = Color.FromArgb(255, 0, 0);
                break;
            // Odd tints raise the zero channels toward the peak: 11 pairs 255 with 170, and 13
            // pairs 189 with 126.
            case 11:
                result = Color.FromArgb(255, 170, 170);
                break;
            case 12:
                result = Color.FromArgb(189, 0, 0);
                break;
            case 13:
                result = Color.FromArgb(189, 126, 126);
                break;
            case 14:
                result = Color.FromArgb(129, 0, 0);
                break;
            case 15:
                result = Color.FromArgb(129, 86, 86);
                break;
            case 16:
                result = Color.FromArgb(104, 0, 0);
                break;
            case 17:
                result = Color.FromArgb(104, 69, 69);
                break;
            case 18:
                result = Color.FromArgb(79, 0, 0);
                break;
            case 19:
                result = Color.FromArgb(79, 53, 53);
                break;
            // Each new group of ten moves the hue. At the group start the secondary channel climbs
            // 63, 127, 191, 255, and then the leading channel falls back, so 20 is (255, 63, 0)
            // and 60 is (191, 255, 0).
            case 20:
                result = Color.FromArgb(255, 63, 0);
                break;
            case 21:
                result = Color.FromArgb(255, 191, 170);
                break;
            case 22:
                result = Color.FromArgb(189, 46, 0);
                break;
            case 23:
                result = Color.FromArgb(189, 141, 126);
                break;
            case 24:
                result = Color.FromArgb(129, 31, 0);
                break;
            case 25:
                result = Color.FromArgb(129, 96, 86);
                break;
            case 26:
                result = Color.FromArgb(104, 25, 0);
                break;
            case 27:
                result = Color.FromArgb(104, 78, 69);
                break;
            case 28:
                result = Color.FromArgb(79, 19, 0);
                break;
            case 29:
                result = Color.FromArgb(79, 59, 53);
                break;
            case 30:
                result = Color.FromArgb(255, 127, 0);
                break;
            case 31:
                result = Color.FromArgb(255, 212, 170);
                break;
            case 32:
                result = Color.FromArgb(189, 94, 0);
                break;
            case 33:
                result = Color.FromArgb(189, 157, 126);
                break;
            case 34:
                result = Color.FromArgb(129, 64, 0);
                break;
            case 35:
                result = Color.FromArgb(129, 107, 86);
                break;
            case 36:
                result = Color.FromArgb(104, 52, 0);
                break;
            case 37:
                result = Color.FromArgb(104, 86, 69);
                break;
            case 38:
                result = Color.FromArgb(79, 39, 0);
                break;
            case 39:
                result = Color.FromArgb(79, 66, 53);
                break;
            case 40:
                result = Color.FromArgb(255, 191, 0);
                break;
            case 41:
                result = Color.FromArgb(255, 234, 170);
                break;
            case 42:
                result = Color.FromArgb(189, 141, 0);
                break;
            case 43:
                result = Color.FromArgb(189, 173, 126);
                break;
            case 44:
                result = Color.FromArgb(129, 96, 0);
                break;
            case 45:
                result = Color.FromArgb(129, 118, 86);
                break;
            case 46:
                result = Color.FromArgb(104, 78, 0);
                break;
            case 47:
                result = Color.FromArgb(104, 95, 69);
                break;
            case 48:
                result = Color.FromArgb(79, 59, 0);
                break;
            case 49:
                result = Color.FromArgb(79, 73, 53);
                break;
            // Group 50 starts on the same full yellow as index 2.
            case 50:
                result = Color.FromArgb(255, 255, 0);
                break;
            case 51:
                result = Color.FromArgb(255, 255, 170);
                break;
            case 52:
                result = Color.FromArgb(189, 189, 0);
                break;
            case 53:
                result = Color.FromArgb(189, 189, 126);
                break;
            case 54:
                result = Color.FromArgb(129, 129, 0);
                break;
            case 55:
                result = Color.FromArgb(129, 129, 86);
                break;
            case 56:
                result = Color.FromArgb(104, 104, 0);
                break;
            case 57:
                result = Color.FromArgb(104, 104, 69);
                break;
            case 58:
                result = Color.FromArgb(79, 79, 0);
                break;
            case 59:
                result = Color.FromArgb(79, 79, 53);
                break;
            case 60:
                result = Color.FromArgb(191, 255, 0);
                break;
            case 61:
                result = Color.FromArgb(234, 255, 170);
                break;
            case 62:
                result = Color.FromArgb(141, 189, 0);
                break;
            case 63:
                result = Color.FromArgb(173, 189, 126);
                break;
            case 64:
                result = Color.FromArgb(96, 129, 0);
                break;
            case 65:
                result = Color.FromArgb(118, 129, 86);
                break;
            case 66:
                result = Color.FromArgb(78, 104, 0);
                break;
            case 67:
                result = Color.FromArgb(95, 104, 69);
                break;
            case 68:
                result = Color.FromArgb(59, 79, 0);
                break;
            case 69:
                result = Color.FromArgb(73, 79, 53);
                break;
            case 70:
                result = Color.FromArgb(127, 255, 0);
                break;
            case 71:
                result = Color.FromArgb(212, 255, 170);
                break;
            case 72:
                result = Color.FromArgb(94, 189, 0);
                break;
            case 73:
                result = Color.FromArgb(157, 189, 126);
                break;
            case 74:
                result = Color.FromArgb(64, 129, 0);
                break;
            case 75:
                result = Color.FromArgb(107, 129, 86);
                break;
            case 76:
                result = Color.FromArgb(52, 104, 0);
                break;
            case 77:
                result = Color.FromArgb(86, 104, 69);
                break;
            case 78:
                result = Color.FromArgb(39, 79, 0);
                break;
            case 79:
                result = Color.FromArgb(66, 79, 53);
                break;
            case 80:
                result = Color.FromArgb(63, 255, 0);
                break;
            case 81:
                result = Color.FromArgb(191, 255, 170);
                break;
            case 82:
                result = Color.FromArgb(46, 189, 0);
                break;
            case 83:
                result = Color.FromArgb(141, 189, 126);
                break;
            case 84:
                result = Color.FromArgb(31, 129, 0);
                break;
            case 85:
                result = Color.FromArgb(96, 129, 86);
                break;
            case 86:
                result = Color.FromArgb(25, 104, 0);
                break;
            case 87:
                result = Color.FromArgb(78, 104, 69);
                break;
            case 88:
                result = Color.FromArgb(19, 79, 0);
                break;
            case 89:
                result = Color.FromArgb(59, 79, 53);
                break;
            // Group 90 starts on the same pure green as index 3. The groups after it move the hue
            // toward cyan.
            case 90:
                result = Color.FromArgb(0, 255, 0);
                break;
            case 91:
                result = Color.FromArgb(170, 255, 170);
                break;
            case 92:
                result = Color.FromArgb(0, 189, 0);
                break;
            case 93:
                result = Color.FromArgb(126, 189, 126);
                break;
            case 94:
                result = Color.FromArgb(0, 129, 0);
                break;
            case 95:
                result = Color.FromArgb(86, 129, 86);
                break;
            case 96:
                result = Color.FromArgb(0, 104, 0);
                break;
            case 97:
                result = Color.FromArgb(69, 104, 69);
                break;
            case 98:
                result = Color.FromArgb(0, 79, 0);
                break;
            case 99:
                result = Color.FromArgb(53, 79, 53);
                break;
            case 100:
                result = Color.FromArgb(0, 255, 63);
                break;
            case 101:
                result = Color.FromArgb(170, 255, 191);
                break;
            case 102:
                result = Color.FromArgb(0, 189, 46);
                break;
            case 103:
                result = Color.FromArgb(126, 189, 141);
                break;
            case 104:
                result = Color.FromArgb(0, 129, 31);
                break;
            case 105:
                result = Color.FromArgb(86, 129, 96);
                break;
            case 106:
                result = Color.FromArgb(0, 104, 25);
                break;
            case 107:
                result = Color.FromArgb(69, 104, 78);
                break;
            case 108:
                result = Color.FromArgb(0, 79, 19);
                break;
            case 109:
                result = Color.FromArgb(53, 79, 59);
                break;
            case 110:
                result = Color.FromArgb(0, 255, 127);
                break;
            case 111:
                result = Color.FromArgb(170, 255, 212);
                break;
            case 112:
                result = Color.FromArgb(0, 189, 94);
                break;
            case 113:
                result = Color.FromArgb(126, 189, 157);
                break;
            case 114:
                result = Color.FromArgb(0, 129, 64);
                break;
            case 115:
                result = Color.FromArgb(86, 129, 107);
                break;
            case 116:
                result = Color.FromArgb(0, 104, 52);
                break;
            case 117:
                result = Color.FromArgb(69, 104, 86);
                break;
            case 118:
                result = Color.FromArgb(0, 79, 39);
                break;
            case 119:
                result = Color.FromArgb(53, 79, 66);
                break;
            case 120:
                result = Color.FromArgb(0, 255, 191);
                break;
            case 121:
                result = Color.FromArgb(170, 255, 234);
                break;
            case 122:
                result = Color.FromArgb(0, 189, 141);
                break;
            case 123:
                result = Color.FromArgb(126, 189, 173);
                break;
            case 124:
                result = Color.FromArgb(0, 129, 96);
                break;
            case 125:
                result = Color.FromArgb(86, 129, 118);
                break;
            case 126:
                result = Color.FromArgb(0, 104, 78);
                break;
            case 127:
                result = Color.FromArgb(69, 104, 95);
                break;
            case 128:
                result = Color.FromArgb(0, 79, 59);
                break;
            case 129:
                result = Color.FromArgb(53, 79, 73);
                break;
            // Group 130 is the cyan family, and its start matches index 4.
            case 130:
                result = Color.FromArgb(0, 255, 255);
                break;
            case 131:
                result = Color.FromArgb(170, 255, 255);
                break;
            case 132:
                result = Color.FromArgb(0, 189, 189);
                break;
            case 133:
                result = Color.FromArgb(126, 189, 189);
                break;
            case 134:
                result = Color.FromArgb(0, 129, 129);
                break;
            case 135:
                result = Color.FromArgb(86, 129, 129);
                break;
            case 136:
                result = Color.FromArgb(0, 104, 104);
                break;
            case 137:
                result = Color.FromArgb(69, 104, 104);
                break;
            case 138:
                result = Color.FromArgb(0, 79, 79);
                break;
            case 139:
                result = Color.FromArgb(53, 79, 79);
                break;
            case 140:
                result = Color.FromArgb(0, 191, 255);
                break;
            case 141:
                result = Color.FromArgb(170, 234, 255);
                break;
            case 142:
                result = Color.FromArgb(0, 141, 189);
                break;
            case 143:
                result = Color.FromArgb(126, 173, 189);
                break;
            case 144:
                result = Color.FromArgb(0, 96, 129);
                break;
            case 145:
                result = Color.FromArgb(86, 118, 129);
                break;
            case 146:
                result = Color.FromArgb(0, 78, 104);
                break;
            case 147:
                result = Color.FromArgb(69, 95, 104);
                break;
            case 148:
                result = Color.FromArgb(0, 59, 79);
                break;
            case 149:
                result = Color.FromArgb(53, 73, 79);
                break;
            case 150:
                result = Color.FromArgb(0, 127, 255);
                break;
            case 151:
                result = Color.FromArgb(170, 212, 255);
                break;
            case 152:
                result = Color.FromArgb(0, 94, 189);
                break;
            case 153:
                result = Color.FromArgb(126, 157, 189);
                break;
            case 154:
                result = Color.FromArgb(0, 64, 129);
                break;
            case 155:
                result = Color.FromArgb(86, 107, 129);
                break;
            case 156:
                result = Color.FromArgb(0, 52, 104);
                break;
            case 157:
                result = Color.FromArgb(69, 86, 104);
                break;
            case 158:
                result = Color.FromArgb(0, 39, 79);
                break;
            case 159:
                result = Color.FromArgb(53, 66, 79);
                break;
            case 160:
                result = Color.FromArgb(0, 63, 255);
                break;
            case 161:
                result = Color.FromArgb(170, 191, 255);
                break;
            case 162:
                result = Color.FromArgb(0, 46, 189);
                break;
            case 163:
                result = Color.FromArgb(126, 141, 189);
                break;
            case 164:
                result = Color.FromArgb(0, 31, 129);
                break;
            case 165:
                result = Color.FromArgb(86, 96, 129);
                break;
            case 166:
                result = Color.FromArgb(0, 25, 104);
                break;
            case 167:
                result = Color.FromArgb(69, 78, 104);
                break;
            case 168:
                result = Color.FromArgb(0, 19, 79);
                break;
            case 169:
                result = Color.FromArgb(53, 59, 79);
                break;
            // Group 170 is the blue family, and its start matches index 5.
            case 170:
                result = Color.FromArgb(0, 0, 255);
                break;
            case 171:
                result = Color.FromArgb(170, 170, 255);
                break;
            case 172:
                result = Color.FromArgb(0, 0, 189);
                break;
            case 173:
                result = Color.FromArgb(126, 126, 189);
                break;
            case 174:
                result = Color.FromArgb(0, 0, 129);
                break;
            case 175:
                result = Color.FromArgb(86, 86, 129);
                break;
            case 176:
                result = Color.FromArgb(0, 0, 104);
                break;
            case 177:
                result = Color.FromArgb(69, 69, 104);
                break;
            case 178:
                result = Color.FromArgb(0, 0, 79);
                break;
            case 179:
                result = Color.FromArgb(53, 53, 79);
                break;
            case 180:
                result = Color.FromArgb(63, 0, 255);
                break;
            case 181:
                result = Color.FromArgb(191, 170, 255);
                break;
            case 182:
                result = Color.FromArgb(46, 0, 189);
                break;
            case 183:
                result = Color.FromArgb(141, 126, 189);
                break;
            case 184:
                result = Color.FromArgb(31, 0, 129);
                break;
            case 185:
                result = Color.FromArgb(96, 86, 129);
                break;
            case 186:
                result = Color.FromArgb(25, 0, 104);
                break;
            case 187:
                result = Color.FromArgb(78, 69, 104);
                break;
            case 188:
                result = Color.FromArgb(19, 0, 79);
                break;
            case 189:
                result = Color.FromArgb(59, 53, 79);
                break;
            case 190:
                result = Color.FromArgb(127, 0, 255);
                break;
            case 191:
                result = Color.FromArgb(212, 170, 255);
                break;
            case 192:
                result = Color.FromArgb(94, 0, 189);
                break;
            case 193:
                result = Color.FromArgb(157, 126, 189);
                break;
            case 194:
                result = Color.FromArgb(64, 0, 129);
                break;
            case 195:
                result = Color.FromArgb(107, 86, 129);
                break;
            case 196:
                result = Color.FromArgb(52, 0, 104);
                break;
            case 197:
                result = Color.FromArgb(86, 69, 104);
                break;
            case 198:
                result = Color.FromArgb(39, 0, 79);
                break;
            case 199:
                result = Color.FromArgb(66, 53, 79);
                break;
            case 200:
                result = Color.FromArgb(191, 0, 255);
                break;
            case 201:
                result = Color.FromArgb(234, 170, 255);
                break;
            case 202:
                result = Color.FromArgb(141, 0, 189);
                break;
            case 203:
                result = Color.FromArgb(173, 126, 189);
                break;
            case 204:
                result = Color.FromArgb(96, 0, 129);
                break;
            case 205:
                result = Color.FromArgb(118, 86, 129);
                break;
            case 206:
                result = Color.FromArgb(78, 0, 104);
                break;
            case 207:
                result = Color.FromArgb(95, 69, 104);
                break;
            case 208:
                result = Color.FromArgb(59, 0, 79);
                break;
            case 209:
                result = Color.FromArgb(73, 53, 79);
                break;
            // Group 210 is the magenta family, and its start matches index 6. Groups 220 to 240
            // move the hue back toward red.
            case 210:
                result = Color.FromArgb(255, 0, 255);
                break;
            case 211:
                result = Color.FromArgb(255, 170, 255);
                break;
            case 212:
                result = Color.FromArgb(189, 0, 189);
                break;
            case 213:
                result = Color.FromArgb(189, 126, 189);
                break;
            case 214:
                result = Color.FromArgb(129, 0, 129);
                break;
            case 215:
                result = Color.FromArgb(129, 86, 129);
                break;
            case 216:
                result = Color.FromArgb(104, 0, 104);
                break;
            case 217:
                result = Color.FromArgb(104, 69, 104);
                break;
            case 218:
                result = Color.FromArgb(79, 0, 79);
                break;
            case 219:
                result = Color.FromArgb(79, 53, 79);
                break;
            case 220:
                result = Color.FromArgb(255, 0, 191);
                break;
            case 221:
                result = Color.FromArgb(255, 170, 234);
                break;
            case 222:
                result = Color.FromArgb(189, 0, 141);
                break;
            case 223:
                result = Color.FromArgb(189, 126, 173);
                break;
            case 224:
                result = Color.FromArgb(129, 0, 96);
                break;
            case 225:
                result = Color.FromArgb(129, 86, 118);
                break;
            case 226:
                result = Color.FromArgb(104, 0, 78);
                break;
            case 227:
                result = Color.FromArgb(104, 69, 95);
                break;
            case 228:
                result = Color.FromArgb(79, 0, 59);
                break;
            case 229:
                result = Color.FromArgb(79, 53, 73);
                break;
            case 230:
                result = Color.FromArgb(255, 0, 127);
                break;
            case 231:
                result = Color.FromArgb(255, 170, 212);
                break;
            case 232:
                result = Color.FromArgb(189, 0, 94);
                break;
            case 233:
                result = Color.FromArgb(189, 126, 157);
                break;
            case 234:
                result = Color.FromArgb(129, 0, 64);
                break;
            case 235:
                result = Color.FromArgb(129, 86, 107);
                break;
            case 236:
                result = Color.FromArgb(104, 0, 52);
                break;
            case 237:
                result = Color.FromArgb(104, 69, 86);
                break;
            case 238:
                result = Color.FromArgb(79, 0, 39);
                break;
            case 239:
                result = Color.FromArgb(79, 53, 66);
                break;
            case 240:
                result = Color.FromArgb(255, 0, 63);
                break;
            case 241:
                result = Color.FromArgb(255, 170, 191);
                break;
            case 242:
                result = Color.FromArgb(189, 0, 46);
                break;
            case 243:
                result = Color.FromArgb(189, 126, 141);
                break;
            case 244:
                result = Color.FromArgb(129, 0, 31);
                break;
            case 245:
                result = Color.FromArgb(129, 86, 96);
                break;
            case 246:
                result = Color.FromArgb(104, 0, 25);
                break;
            case 247:
                result = Color.FromArgb(104, 69, 78);
                break;
            case 248:
                result = Color.FromArgb(79, 0, 19);
                break;
            case 249:
                result = Color.FromArgb(79, 53, 59);
                break;
            // Indices 250 to 254 form a grey ramp whose channels rise 51, 80, 105, 130 and 190.
            case 250:
                result = Color.FromArgb(51, 51, 51);
                break;
            case 251:
                result = Color.FromArgb(80, 80, 80);
                break;
            case 252:
                result = Color.FromArgb(105, 105, 105);
                break;
            case 253:
                result = Color.FromArgb(130, 130, 130);
                break;
            case 254:
                result = Color.FromArgb(190, 190, 190);
                break;
            // Index 255 is the top of the mapped range; any higher value gets Color.Empty.
            case 255:
                result = Color.FromArgb(0, 0, 0);
                break;
        }
        return result;
    }
    /// <summary>
    /// Copies len doubles from native memory into a new managed array, one element at a time. The
    /// caller must make sure arr points to at least len readable doubles, because no bound is
    /// checked against the native side. A len of 0 gives an empty array and never dereferences arr.
    /// </summary>
    internal static unsafe double[] CopyDoubles(double* arr, uint len)
    {
        double[] result = new double[len];
        uint i;
        // C# allows a uint index on both the array and the pointer, so the loop needs no casts.
        for (i = 0; i < len; i++)
        {
            // Each double is copied by value, so the returned array stays valid after the native
            // memory is released.
            result[i] = arr[i];
        }
        return result;
    }
    /// <summary>
    /// Adds an entry for a native layer to the managed list reached through the visitor. It also
    /// writes into the layer, at offset 612, the index that entry will have.
    /// </summary>
    internal static unsafe void AddLayerEntry(Impl.LayerVisitor* visitor, Impl.EntityLayer* layer)
    {
        // The list handle sits 4 bytes into the visitor record, and both calls below use this same
        // pointer.
        LayerList* layers = (LayerList*)((byte*)visitor + 4);
        *(int*)((byte*)layer + 612) = ReadLayerListTarget(layers).Count;
        // The value added is dfk's result for the visitor and the layer, not the layer pointer
        // itself.
        ReadLayerListTarget(layers).Add(dfk(visitor, layer));
    }
    /// <summary>
    /// Builds an Eyeshot line from six consecutive doubles in the native record. The start point is
    /// read from offsets 136, 144 and 152, and the end point from 160, 168 and 176.
    /// </summary>
    internal static unsafe med::Line CreateLine(Impl.EntityObjVisitor* visitor, Impl.EntityObj* entObj)
    {
        geo::Point3D end = new geo::Point3D(*(double*)((byte*)entObj + 160), *(double*)((byte*)entObj + 168), *(double*)((byte*)entObj + 176));
        geo::Point3D start = new geo::Point3D(*(double*)((byte*)entObj + 136), *(double*)((byte*)entObj + 144), *(double*)((byte*)entObj + 152));
        // Start is passed first, so the line runs from the record's first point to its second.
        return new med::Line(start, end);
    }
    /// <summary>
    /// Builds an Eyeshot point from the doubles at offsets 136, 144 and 152, the same slots the
    /// line uses for its start point.
    /// </summary>
    internal static unsafe med::Point CreatePoint(Impl.EntityObjVisitor* visitor, Impl.EntityObj* entObj)
    {
        geo::Point3D p = new geo::Point3D(*(double*)((byte*)entObj + 136), *(double*)((byte*)entObj + 144), *(double*)((byte*)entObj + 152));
        return new med::Point(p);
    }
    /// <summary>
    /// Builds a circle whose centre comes from offsets 136 to 152 and whose radius is the double at
    /// offset 160, the slot that holds a line's end X.
    /// </summary>
    internal static unsafe med::Circle CreateCircle(Impl.EntityObjVisitor* visitor, Impl.EntityObj* entObj)
    {
        geo::Point3D p = new geo::Point3D(*(double*)((byte*)entObj + 136), *(double*)((byte*)entObj + 144), *(double*)((byte*)entObj + 152));
        return new med::Circle(p, *(double*)((byte*)entObj + 160));
    }
    /// <summary>
    /// Builds an arc with the same centre and radius layout as the circle. The doubles at offsets
    /// 168 and 176 go unchanged, with no unit conversion, into the Arc constructor's start and end
    /// angle arguments.
    /// </summary>
    internal static unsafe med::Arc CreateArc(Impl.EntityObjVisitor* visitor, Impl.EntityObj* entObj)
    {
        geo::Point3D p = new geo::Point3D(*(double*)((byte*)entObj + 136), *(double*)((byte*)entObj + 144), *(double*)((byte*)entObj + 152));
        return new med::Arc(p, *(double*)((byte*)entObj + 160), *(double*)((byte*)entObj + 168), *(double*)((byte*)entObj + 176));
    }
    /// <summary>
    /// Creates an Eyeshot block for a native block header. The base point comes from dgl, the
    /// description from a zero-terminated byte string at offset 584, and the list at offset 1612 is
    /// passed to dgj along with the new block's Entities collection.
    /// </summary>
    internal static unsafe entBlock CreateBlock(Impl.BlockVisitor* visitor, Impl.EntityBlockHeader* blockHeader)
    {
        entBlock block = default(entBlock);
        geo::Point3D basePoint = dgl(visitor, blockHeader);
        // The cast to object forces a reference comparison, so no Point3D equality operator takes
        // part in the null test. A null base point selects the parameterless constructor.
        if ((object)basePoint != null)
        {
            block = new entBlock(basePoint);
        }
        else
        {
            block = new entBlock();
        }
        // new string(sbyte*) reads bytes up to the first zero byte and decodes them with the
        // platform's default encoding, so the buffer at offset 584 must be zero-terminated.
        block.Description = new string((sbyte*)(((byte*)blockHeader) + 584));
        // dgj gets block.Entities before the block is returned, so anything it adds is already
        // present when the caller receives the block.
        dgj(visitor, (NativeStd.BlockEntityList*)(((byte*)blockHeader) + 1612), block.Entities);
        return block;
    }
    /// <summary>
    /// Returns the viewport layout cached in the handle record, creating and configuring it only on
    /// the first call. Later calls return the cached layout and ignore textStyles, so the text
    /// styles from the first call are the ones kept.
    /// </summary>
    internal static unsafe ViewportLayout GetOrCreateViewportLayout(Impl.AdDbHandle* handle, eTextStyle textStyles)
    {
        // The slot sits 8088 bytes into the handle record. GetViewportTarget, SetViewportTarget
        // and ReadViewportTarget all work on this one pointer.
        ViewportLayoutSlot* slot = (ViewportLayoutSlot*)(((byte*)handle) + 8088);
        // A null slot is the only thing that triggers creation, and nothing here clears the slot
        // afterwards.
        if (GetViewportTarget(slot) == null)
        {
            // The layout is stored in the slot before it is configured, so every later step reads
            // it back through ReadViewportTarget.
            SetViewportTarget(slot, new ViewportLayout());
            // Unlock runs before BeginInit and before any other use of the new layout.
            ReadViewportTarget(slot).Unlock("YOUR-EYESHOT-LICENSE-KEY");
            // All the settings below sit between BeginInit and EndInit, so they are applied as one
            // initialisation step.
            ReadViewportTarget(slot).BeginInit();
            // Exactly one Viewport is added, which matches the SingleViewport layout mode set
            // below.
            devDept.Eyeshot.Viewport item = new devDept.Eyeshot.Viewport();
            ReadViewportTarget(slot).Viewports.Add(item);
            ReadViewportTarget(slot).Name = "viewport";
            ReadViewportTarget(slot).LayoutMode = devDept.Eyeshot.viewportLayoutType.SingleViewport;
            ReadViewportTarget(slot).Location = new SysDrawing::Point(0, 0);
            ReadViewportTarget(slot).ShowLoad = false;
            ReadViewportTarget(slot).TabIndex = 0;
            // Anchoring to all four sides makes the control resize with its parent once it is
            // placed on a form.
            ReadViewportTarget(slot).Anchor = SysWin::AnchorStyles.Top | SysWin::AnchorStyles.Bottom | SysWin::AnchorStyles.Left | SysWin::AnchorStyles.Right;
            ReadViewportTarget(slot).Cursor = SysWin::Cursors.Default;
            ReadViewportTarget(slot).TextStyles = textStyles;
            ReadViewportTarget(slot).EndInit();
        }
        // The slot is read again instead of being kept in a local, so first and later calls share
        // one return path.
        return GetViewportTarget(slot);
    }
    /// <summary>
    /// Releases the storage of a counted buffer. The 32-bit value at offset 12 (8 plus 4) is passed
    /// to cjz, but only when it is non-zero, so a buffer holding zero there is left untouched.
    /// </summary>
    internal static unsafe void FreeCountedBuffer(NativeStd.CountedBuffer* buffer)
    {
        // The int is cast to uint, so a negative stored value becomes a large non-zero number and
        // still reaches cjz.
        uint storage = (uint)(*(int*)(((byte*)buffer) + 8 + 4));
        if (storage != 0)
        {
            cjz(storage);
        }
    }
    /// <summary>
    /// Performs the same release step as FreeCountedBuffer, on a handle buffer, reading the value
    /// at the same offset 12.
    /// </summary>
    internal static unsafe void FreeHandleBuffer(NativeStd.HandleBuffer* buffer)
    {
        uint storage = (uint)(*(int*)(((byte*)buffer) + 8 + 4));
        if (storage != 0)
        {
            cjz(storage);
        }
    }
    /// <summary>
    /// Returns 1 without reading the OpenDwg record or the handle.
    /// </summary>
    internal static unsafe short AcceptHandle(Impl.OpenDwg* openDwg, void* handle)
    {
        return 1;
    }
    /// <summary>
    /// Forwards the name and file type to dhu, together with the int at offset 4 of the OpenDwg
    /// record, and returns dhu's status as is.
    /// </summary>
    internal static unsafe short ReadFileHeader(Impl.OpenDwg* openDwg, void* handle, void* name, sbyte filetype, short version, short dxfnegz, short dxfdecprec, short dxfwritezeroes, sbyte r12dxfvbls)
    {
        return dhu(*(int*)(((byte*)openDwg) + 4), name, filetype);
    }
    /// <summary>
    /// Passes the name and the handle bytes to dhq, with the same int from offset 4, and returns
    /// its result.
    /// </summary>
    internal static unsafe short ResolveHandleName(Impl.OpenDwg* openDwg, void* handle, sbyte* name, byte* thehandle)
    {
        return dhq(*(int*)(((byte*)openDwg) + 4), name, thehandle);
    }
    /// <summary>
    /// Unlike the other helpers, this reads offset 4 as a pointer rather than an int and steps 8
    /// bytes past it. The returned pointer aliases native memory rather than a managed copy, so it
    /// is valid only while that memory stays in place.
    /// </summary>
    internal static unsafe HeaderBlock* GetHeaderStruct(Impl.OpenDwg* openDwg, void* handle)
    {
        return (HeaderBlock*)(*(byte**)(((byte*)openDwg) + 4) + 8);
    }
    /// <summary>
    /// Hands ltp and the int at offset 4 to dhj and returns its short result unchanged.
    /// </summary>
    internal static unsafe short LoadLinetypes(Impl.OpenDwg* openDwg, void* handle, LinetypeRecord* ltp)
    {
        return dhj(*(int*)(((byte*)openDwg) + 4), ltp);
    }
    /// <summary>
    /// Follows the same forwarding pattern for the dimension style structure, through dht.
    /// </summary>
    internal static unsafe short LoadDimStyles(Impl.OpenDwg* openDwg, void* handle, addimstylestru* addimst)
    {
        return dht(*(int*)(((byte*)openDwg) + 4), addimst);
    }
    /// <summary>
    /// Takes no buffer: only the int at offset 4 goes to dhs, and its short value is returned.
    /// </summary>
    internal static unsafe short GetLayerCount(Impl.OpenDwg* openDwg, void* handle)
    {
        return dhs(*(int*)(((byte*)openDwg) + 4));
    }
    /// <summary>
    /// Forwards the block header structure to dhh, with the same int from offset 4.
    /// </summary>
    internal static unsafe short LoadBlockHeaders(Impl.OpenDwg* openDwg, void* handle, adblkhstru* blkh)
    {
        return dhh(*(int*)(((byte*)openDwg) + 4), blkh);
    }
    /// <summary>
    /// Forwards the shape table pointer to dhi in the same way.
    /// </summary>
    internal static unsafe short LoadShapeTable(Impl.OpenDwg* openDwg, void* handle, ShapefileTable* shptb)
    {
        return dhi(*(int*)(((byte*)openDwg) + 4), shptb);
    }
    /// <summary>
    /// Returns 1 without reading either argument, as AcceptHandle does.
    /// </summary>
    internal static unsafe short AcceptBlockControl(Impl.OpenDwg* openDwg, BlobControl* bcptr)
    {
        return 1;
    }
}
