// Runs ParseandFillTable as Reports/SmartOrderLog.aspx holds it, against the least document that it needs.
const test = require('node:test');
const assert = require('node:assert');
const fs = require('node:fs');
const path = require('node:path');

const page = fs.readFileSync(path.join(__dirname, '../Reports/SmartOrderLog.aspx'), 'utf8');
const script = page.match(/<script type="text\/javascript">([\s\S]*?)<\/script>/)[1];
const rows = [];
const tblDepth = {
    style: { display: 'none' },
    caption: {},
    tBodies: [{
        rows,
        deleteRow: (i) => rows.splice(i, 1),
        insertRow: () => {
            const cells = [];
            rows.push(cells);
            return { insertCell: () => { const cell = {}; cells.push(cell); return cell; } };
        },
    }],
};
const ParseandFillTable = new Function('document', script + '; return ParseandFillTable;')({ getElementById: () => tblDepth });
const shown = () => rows.map((cells) => cells.map((cell) => cell.textContent).join(' '));

test('lists the levels best price first for the side, replacing the last row clicked', () => {
    const depth = 'NSE,101.50,200;BSE,101.55,150;NSE,101.45,50;BSE,101.60,75';
    ParseandFillTable(depth, 'Buy');
    assert.deepStrictEqual(shown(), ['NSE 101.45 50', 'NSE 101.50 200', 'BSE 101.55 150', 'BSE 101.60 75']);
    assert.strictEqual(tblDepth.caption.textContent, 'Combined depth: Buy');
    assert.strictEqual(tblDepth.style.display, '');
    ParseandFillTable(depth, 'Sell');
    assert.deepStrictEqual(shown(), ['BSE 101.60 75', 'BSE 101.55 150', 'NSE 101.50 200', 'NSE 101.45 50']);
    assert.strictEqual(tblDepth.caption.textContent, 'Combined depth: Sell');
});

test('an empty depth, which the grid renders as &nbsp;, shows the table with no levels', () => {
    ParseandFillTable('&nbsp;', 'Sell');
    assert.deepStrictEqual(shown(), []);
    assert.strictEqual(tblDepth.style.display, '');
});
